/*
 * Builds the HTML body for call history items from two template files in the application base
 * directory, plus an inline brand image. InitializeTemplates loads everything once. It splits the
 * outer template at the first <body> tag into a header and a body part, reads the brand image
 * bytes, and writes the localized labels into both templates. GetHtmlString then runs for each
 * item: it fills a copy of the body part with title, duration and start time, renders the per-user
 * template once per remote user, and inserts those rows at TABLECONTENTKEY after the header.
 * Missing or unreadable files make initialization throw TemplateErrorException.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Exchange.WebServices.Data;
using System.Collections.Generic;
using Galdevia.UCA.Logger;

namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// Builds the HTML body of call history items from template files
    /// </summary>
    internal class TemplateOperations
    {
        private const string LOGTAG = "TemplateOperations: ";

        private const string BODYTEMPLATEFILE = "EWSBody.txt";
        private const string USERTEMPLATEFILE = "EWSBodyUser.txt";

        /// <summary>
        /// Per-item placeholder tokens. Replacement is a plain substring search, so every
        /// occurrence of these words in a template is replaced.
        /// </summary>
        private const string TITLEKEY = "TITLEKEY";
        private const string TABLECONTENTKEY = "TABLECONTENTKEY";
        private const string NAMEKEY = "NAMEKEY";
        private const string COMPANYKEY = "COMPANYKEY";
        private const string DIALNUMBERKEY = "DIALNUMBERKEY";
        private const string EMAILKEY = "EMAILKEY";
        private const string SIPURIKEY = "SIPURIKEY";
        private const string DURATIONKEY = "DURATIONKEY";
        private const string STARTTIMEKEY = "STARTTIMEKEY";

        /// <summary>
        /// Label tokens, replaced once during initialization with the localized text, which is
        /// inserted without HTML encoding.
        /// </summary>
        private const string NUMBERLABEL = "NUMBERLABEL";
        private const string EMAILLABEL = "EMAILLABEL";
        private const string IMLABEL = "IMLABEL";
        private const string DURATIONLABEL = "DURATIONLABEL";
        private const string STARTTIMELABEL = "STARTTIMELABEL";

        private const string BODYTAG = "<body>";
        /// <summary>
        /// Also used by CallHistoryOperations as the attachment name and content id of the inline
        /// image.
        /// </summary>
        internal const string BRANDFILE = "GaldeviaBrand-01.png";

        /// <summary>
        /// Set by InitializeTemplates; until then they are null and GetHtmlString cannot run.
        /// </summary>
        private string msgHeaderStr;
        private string bodyStr;
        private string bodyUserTemplate;
        /// <summary>
        /// Kept after initialization because ReplaceBodyKeys reads MissedLabel for every missed
        /// call.
        /// </summary>
        private ICallHistoryLocalizedText lText;
        private ILogger logger;

        /// <summary>
        /// Gets the bytes of the brand image
        /// </summary>
        /// <value>
        /// The brand image.
        /// </value>
        internal byte[] BrandImage
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="logger"></param>
        internal TemplateOperations(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Initializes templates
        /// </summary>
        /// <exception cref="TemplateErrorException">Can be thrown due to templates files being modified/removed/not found</exception>
        /// <param name="text">Text to replace in templates. HTML escape sequences allowed</param>
        internal void InitializeTemplates(ICallHistoryLocalizedText text)
        {
            // lText must be stored before the two loaders run, since both substitute labels from
            // it. The body template and brand image load first, so a failure there throws before
            // the user template is read.
            this.lText = text;
            SetBodyTemplate();
            SetUserTemplate();
        }

        /// <summary>
        /// Sets the general outer template
        /// </summary>
        /// <exception cref="TemplateErrorException">Can be thrown due to templates files being modified/removed/not found</exception>
        private void SetBodyTemplate()
        {
            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            string str = ReadTemplateFile(Path.Combine(basePath, BODYTEMPLATEFILE));

            // ReadTemplateFile returns an empty string on a read failure, so an empty file and a
            // missing file both end up here.
            if (string.IsNullOrEmpty(str)) throw new TemplateErrorException("Template file not found");

            int iBodyPos = str.IndexOf(BODYTAG);
            // IndexOf returns -1 when the tag is absent. A tag at index 0 is rejected as well.
            if (iBodyPos <= 0) throw new TemplateErrorException("Error reading template");

            string path = Path.Combine(basePath, BRANDFILE);
            
            // Read during initialization, so a missing image fails here rather than on the first
            // save.
            BrandImage = ReadBinaryFile(path);

            if (BrandImage == null)
            {
                throw new TemplateErrorException("Error reading brand image");
            }

            // The header ends one character before the tag. With <body> at index 7, the header is
            // Substring(0, 6), the first six characters, and the body part starts at the tag
            // itself.
            msgHeaderStr = str.Substring(0, iBodyPos - 1);
            bodyStr = str.Substring(iBodyPos);

            // Duration and start time labels are fixed in bodyStr once. With a null lText, the
            // label tokens stay in the output.
            if (lText != null)
            {
                bodyStr = bodyStr.Replace(DURATIONLABEL, lText.DurationLabel);
                bodyStr = bodyStr.Replace(STARTTIMELABEL, lText.StartTimeLabel);
            }
        }

        /// <summary>
        /// Sets the individual inner template
        /// </summary>
        /// <exception cref="TemplateErrorException">Can be thrown due to templates files being modified/removed/not found</exception>
        private void SetUserTemplate()
        {
            string basePath = AppDomain.CurrentDomain.BaseDirectory;

            // The per-user template is kept whole; each remote user later gets its own filled copy
            // from ReplaceUserDataKeys.
            bodyUserTemplate = ReadTemplateFile(Path.Combine(basePath, USERTEMPLATEFILE));
            if (string.IsNullOrEmpty(bodyUserTemplate)) throw new TemplateErrorException("Template file not found");

            if (lText != null)
            {
                bodyUserTemplate = bodyUserTemplate.Replace(NUMBERLABEL, lText.NumberLabel);
                bodyUserTemplate = bodyUserTemplate.Replace(EMAILLABEL, lText.EmailLabel);
                bodyUserTemplate = bodyUserTemplate.Replace(IMLABEL, lText.ImLabel);
            }
        }

        /// <summary>
        /// Reads file
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns></returns>
        private string ReadTemplateFile(string path)
        {
            // Returns an empty string rather than throwing for the listed failures.
            // FileNotFoundException derives from IOException, so it lands in that catch; any other
            // exception type propagates.
            string ret = string.Empty;
            try
            {
                ret = File.ReadAllText(path);
            }
            catch (ArgumentException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadAllText ArgumentException: " + ex.Message);
            }
            catch (PathTooLongException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadAllText PathTooLongException: " + ex.Message);
            }
            catch (DirectoryNotFoundException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadAllText DirectoryNotFoundException: " + ex.Message);
            }
            catch (IOException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path +
                    " ReadAllText IOException: " + ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadAllText UnauthorizedAccessException: " + ex.Message);
            }
            catch (NotSupportedException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadAllText NotSupportedException: " + ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadAllText SecurityException: " + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Reads file
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns></returns>
        private byte[] ReadBinaryFile(string path)
        {
            // Same handling as ReadTemplateFile, but a failure is signalled by null, which
            // SetBodyTemplate turns into TemplateErrorException.
            byte[] ret = null;
            try
            {
                ret = File.ReadAllBytes(path);
            }
            catch (ArgumentException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile ArgumentException: " + ex.Message);
            }
            catch (PathTooLongException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile PathTooLongException: " + ex.Message);
            }
            catch (DirectoryNotFoundException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile DirectoryNotFoundException: " + ex.Message);
            }
            catch (IOException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile IOException: " + ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile UnauthorizedAccessException: " + ex.Message);
            }
            catch (NotSupportedException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile NotSupportedException: " + ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Path=" + path + 
                    " ReadBinaryFile SecurityException: " + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Builds text to be applied to the HTML body
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal string GetHtmlString(ICallHistoryData data)
        {
            //Add date events
            string bodySubStr = ReplaceBodyKeys(data.Subject, data.Missed, data.Duration, data.StartTime);

            // One filled user block per remote user, concatenated with no separator. A null list
            // means TABLECONTENTKEY is replaced by an empty string.
            StringBuilder sb = new StringBuilder();

            IList<ICallHistoryRemoteUser> list = data.RemoteUsers;
            if (list != null)
            {
                foreach (ICallHistoryRemoteUser user in list)
                {
                    sb.Append(ReplaceUserDataKeys(user.Name, user.CompanyName, user.DiallableNumber,
                        user.Email, user.SipURI));
                }
            }

            //Build the whole wording, header and body
            StringBuilder totalStrBuilder = new StringBuilder(msgHeaderStr);
            // Body keys are replaced before the user rows are inserted, so token words inside user
            // data are not touched by the body pass.
            totalStrBuilder.Append(bodySubStr.Replace(TABLECONTENTKEY, sb.ToString()));
            
            return totalStrBuilder.ToString();
        }

        /// <summary>
        /// Replaces data in lower part of body
        /// </summary>
        /// <param name="name">Owner name</param>
        /// <param name="company">Owner company name</param>
        /// <param name="dialNumber">Owner Dial Number</param>
        /// <param name="email">Owner email</param>
        /// <param name="sipUri">Owner SIP URI</param>
        /// <returns></returns>
        private string ReplaceUserDataKeys(string name, string company, string dialNumber, string email, string sipUri)
        {
            // Each value is HTML-encoded before insertion, so characters such as < or & in names
            // or addresses cannot change the markup.
            string str = bodyUserTemplate.Replace(NAMEKEY, WebUtility.HtmlEncode(name));
            str = str.Replace(COMPANYKEY, WebUtility.HtmlEncode(company));
            str = str.Replace(DIALNUMBERKEY, WebUtility.HtmlEncode(dialNumber));
            str = str.Replace(EMAILKEY, WebUtility.HtmlEncode(email));
            str = str.Replace(SIPURIKEY, WebUtility.HtmlEncode(sipUri));

            return str;
        }

        /// <summary>
        /// Replaces data in the upper part of the body
        /// </summary>
        /// <param name="title">Message title</param>
        /// <param name="missed">True if missed call</param>
        /// <param name="duration">In seconds</param>
        /// <param name="startTime">Unix epoch start time</param>
        /// <returns></returns>
        private string ReplaceBodyKeys(string title, bool missed, ulong duration, ulong startTime)
        {
            // Replace returns a new string, so bodyStr stays unchanged and is reused for later
            // items.
            string str = bodyStr.Replace(TITLEKEY, WebUtility.HtmlEncode(title));

            if (missed)
            {
                // If no localized text was given, DURATIONKEY stays in the output of a missed
                // call.
                if (lText != null)
                {
                    str = str.Replace(DURATIONKEY, lText.MissedLabel);
                }
            }
            else
            {
                // Formatted as hh:mm:ss from the TimeSpan parts, so 3725 seconds gives 01:02:05.
                // The Days part is not shown, so 90061 seconds gives 01:01:01.
                TimeSpan timeSpan = TimeSpan.FromSeconds(duration);
                string durationStr = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    timeSpan.Hours,
                    timeSpan.Minutes,
                    timeSpan.Seconds);

                str = str.Replace(DURATIONKEY, durationStr);
            }

            // The date is rendered with DateTime.ToString, so its format follows the current
            // culture, and its value is in the local time zone set by ConvertUnixEpochTime.
            return str.Replace(STARTTIMEKEY, ConvertUnixEpochTime((long)startTime).ToString());
        }

        /// <summary>
        /// Convert from Unix epoch format with 1 second granularity to a human readable date
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        private DateTime ConvertUnixEpochTime(long seconds)
        {
            // Seconds are added to the Unix epoch in UTC and the result is converted to the
            // machine's local time zone. For example, 60 becomes one minute past the epoch, shown
            // in local time.
            DateTime dateBase = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return dateBase.AddSeconds(seconds).ToLocalTime();
        }
    }
}

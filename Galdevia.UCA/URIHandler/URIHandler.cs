/*
 * Registers the executable as the current user's handler of tel: and callto: links and turns
 * launch arguments into call or message requests, raised as events for the host to act on. Start
 * records which verbs are enabled and sets the started flag under a lock, and can at once feed
 * this process's own command line to ProcessURIArgs. ProcessURIArgs pairs each "/call" or
 * "/message" flag with the argument after it and passes handled URIs to HandleURI. HandleURI drops
 * the request unless Start has run and its verb is enabled, then reads the query, chooses message
 * or call, and builds the target URIs with CallUri and Participants. Requests arriving before
 * Start or after ShutDown are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Galdevia.UCA.URIHandler
{
    /// <summary>
    /// Makes the add-in the desktop's handler of tel: and callto: links (HKCU\Software\Classes) and turns the launch URIs it is
    /// handed (tel:, callto:, sip:, im:, on the command line of a second instance) into call and message requests.
    /// A URI may carry "?video" (or mode=video) for a video call, "?message" for an IM, and "context=..." for the caller's context;
    /// a "/call" or "/message" argument in front of a URI says what to do with it.
    /// Log lines go out through LogRequestFromURIHandler, so the host writes them to its own log.
    /// </summary>
    public class URIHandler
    {
        private const string LOGTAG = "URIHandler: ";
        /// <summary>
        /// Joined with a scheme and COMMAND_KEY this gives a path such as
        /// Software\Classes\tel\shell\open\command.
        /// </summary>
        private const string CLASSES_KEY = @"Software\Classes\";
        private const string COMMAND_KEY = @"shell\open\command";

        /// <summary>
        /// The schemes registered for the add-in
        /// </summary>
        private static readonly string[] RegisteredSchemes = { "tel", "callto" };

        /// <summary>
        /// Compared against the lower-cased scheme from SplitScheme, so "TEL:" matches too; sip,
        /// sips and im are handled when passed in but are never registered.
        /// </summary>
        private static readonly string[] HandledSchemes = { "tel", "callto", "sip", "sips", "im" };

        /// <summary>
        /// Guards enabledVerbs and started, which Start, ShutDown and HandleURI share.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// Plain URIs carry the verb NONE, so NONE has to be in this set for them to be raised.
        /// </summary>
        private readonly HashSet<URIHandlerVerbType> enabledVerbs = new HashSet<URIHandlerVerbType>();
        private bool started;

        public event EventHandler<URIHandlerLogEventArgs> LogRequestFromURIHandler;
        public event EventHandler<URIHandlerCallEventArgs> CallRequestFromURI;
        public event EventHandler<URIHandlerMessageEventArgs> MessageRequestFromURI;

        public URIHandler()
        {
        }

        #region Start and stop
        /// <summary>
        /// Starts handling requests of the given verbs; with pop, the URIs this process was launched with are handled now
        /// </summary>
        public void Start(URIHandlerVerbType[] verbs, bool pop)
        {
            lock (syncRoot)
            {
                // Clearing first makes each Start replace the previous verbs rather than add to
                // them; null verbs leave the set empty, so every request is dropped even though
                // started is true.
                enabledVerbs.Clear();
                if (verbs != null)
                {
                    enabledVerbs.UnionWith(verbs);
                }
                started = true;
            }
            Log(URIHandlerLogMessageType.LOG_INFO, "Started for " + string.Join(", ", enabledVerbs));

            if (pop)
            {
                // Skip(1) drops element 0, the program path, leaving only the real arguments.
                ProcessURIArgs(Environment.GetCommandLineArgs().Skip(1).ToList());
            }
        }

        public void ShutDown()
        {
            lock (syncRoot)
            {
                started = false;
                enabledVerbs.Clear();
            }
            Log(URIHandlerLogMessageType.LOG_INFO, "Shut down");
        }
        #endregion

        #region Requests
        /// <summary>
        /// The string is a URI of a scheme the handler takes
        /// </summary>
        public static bool IsHandledURI(string uri)
        {
            string scheme;
            string rest;
            return SplitScheme(uri, out scheme, out rest) && HandledSchemes.Contains(scheme) && rest.Trim('/').Length > 0;
        }

        /// <summary>
        /// Handles the launch arguments: each handled URI becomes a request; "/call" or "/message" before it sets its verb
        /// </summary>
        public void ProcessURIArgs(List<string> args)
        {
            if (args == null)
            {
                return;
            }
            URIHandlerVerbType verb = URIHandlerVerbType.NONE;
            foreach (string arg in args)
            {
                string a = (arg ?? string.Empty).Trim().Trim('"');
                string flag = a.TrimStart('/', '-').ToLowerInvariant();
                // A flag needs a leading '/' or '-', so a bare "call" is not a flag; "/im" and
                // "-message" both map to MESSAGE.
                if (a.Length > 1 && (a[0] == '/' || a[0] == '-') && (flag == "call" || flag == "message" || flag == "im"))
                {
                    verb = flag == "call" ? URIHandlerVerbType.CALL : URIHandlerVerbType.MESSAGE;
                    continue;
                }
                if (IsHandledURI(a))
                {
                    HandleURI(a, verb);
                }
                else if (a.Length > 0)
                {
                    Log(URIHandlerLogMessageType.LOG_INFO, "Argument ignored: " + a);
                }
                // The verb is reset after every non-flag argument, so a flag applies only to the
                // very next one: with "/call tel:1 tel:2" the second URI gets NONE.
                verb = URIHandlerVerbType.NONE;
            }
        }

        private void HandleURI(string uri, URIHandlerVerbType verb)
        {
            lock (syncRoot)
            {
                if (!started)
                {
                    // Only the text before the first comma is logged, so "tel:123,456" appears as
                    // "tel:123".
                    Log(URIHandlerLogMessageType.LOG_WARN, "Not started, request dropped: " + uri.Split(',')[0]);
                    return;
                }
                if (!enabledVerbs.Contains(verb))
                {
                    Log(URIHandlerLogMessageType.LOG_WARN, "Verb " + verb + " not handled, request dropped: " + uri.Split(',')[0]);
                    return;
                }
            }

            string scheme;
            string rest;
            // The result is not checked because ProcessURIArgs only passes URIs that IsHandledURI
            // accepted.
            SplitScheme(uri, out scheme, out rest);

            // Keys are case-insensitive, a repeated key keeps its last value, and a key without
            // '=' gets an empty value, so "?video" counts as present.
            Dictionary<string, string> query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int q = rest.IndexOf('?');
            if (q >= 0)
            {
                foreach (string pair in rest.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = eq < 0 ? pair : pair.Substring(0, eq);
                    // Only values are unescaped; keys are used as written.
                    query[key] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
                rest = rest.Substring(0, q);
            }
            rest = Uri.UnescapeDataString(rest.TrimStart('/'));

            string context;
            query.TryGetValue("context", out context);
            string mode;
            bool video = query.ContainsKey("video") || (query.TryGetValue("mode", out mode) && mode.Equals("video", StringComparison.OrdinalIgnoreCase));
            // An explicit verb wins: with CALL the query's "message" is ignored, and only NONE
            // lets the scheme or query choose.
            bool message = verb == URIHandlerVerbType.MESSAGE
                || (verb == URIHandlerVerbType.NONE && (scheme == "im" || query.ContainsKey("message") || query.ContainsKey("im") || query.ContainsKey("chat")));

            if (message)
            {
                List<string> participants = Participants(scheme, rest);
                Log(URIHandlerLogMessageType.LOG_INFO, "Message request with " + participants.Count + " participants");
                EventHandler<URIHandlerMessageEventArgs> handler = MessageRequestFromURI;
                // An im: URI with no usable participant is logged but raises no event.
                if (handler != null && participants.Count > 0)
                {
                    handler(this, new URIHandlerMessageEventArgs(participants, context));
                }
                return;
            }

            string callUri = CallUri(scheme, rest);
            Log(URIHandlerLogMessageType.LOG_INFO, (video ? "Video" : "Audio") + " call request");
            EventHandler<URIHandlerCallEventArgs> callHandler = CallRequestFromURI;
            // callUri is null only for an im: URI sent down the call path by "/call" that has no
            // participant.
            if (callHandler != null && callUri != null)
            {
                callHandler(this, new URIHandlerCallEventArgs(callUri,
                    video ? URIHandlerCallingModeType.CALLING_MODE_VIDEO_CALL : URIHandlerCallingModeType.CALLING_MODE_AUDIO_CALL, context));
            }
        }

        /// <summary>
        /// The called party as a tel: or sip: uri
        /// </summary>
        private static string CallUri(string scheme, string rest)
        {
            if (scheme == "im")
            {
                // Reached when "/call" precedes an im: URI; the first participant becomes the
                // called party.
                return Participants(scheme, rest).FirstOrDefault();
            }
            if (scheme == "callto")
            {
                string inner;
                string innerRest;
                // "callto:sip:a@x" gives "sip:a@x" and "callto:tel:+1" gives "tel:+1", with the
                // inner part kept unchanged.
                if (SplitScheme(rest, out inner, out innerRest) && (inner == "sip" || inner == "tel"))
                {
                    return inner + ":" + innerRest;
                }
                // "callto:a@x" gives "sip:a@x"; "callto:+1 555" gives "tel:+1555".
                return rest.Contains("@") ? "sip:" + rest : "tel:" + rest.Replace(" ", string.Empty);
            }
            if (scheme == "sips")
            {
                return "sip:" + rest;
            }
            // Spaces are removed only from tel numbers: "tel:+1 555 0100" gives "tel:+15550100",
            // while sip addresses pass through as they are.
            return scheme + ":" + (scheme == "tel" ? rest.Replace(" ", string.Empty) : rest);
        }

        /// <summary>
        /// The sip: uris of an im: uri ("im:&lt;sip:a@x&gt;&lt;sip:b@x&gt;", "im:a@x;b@x") or the single party of another uri
        /// </summary>
        private static List<string> Participants(string scheme, string rest)
        {
            List<string> participants = new List<string>();
            if (scheme != "im")
            {
                // Every other scheme yields exactly one participant, the CallUri result.
                participants.Add(CallUri(scheme, rest));
                return participants;
            }
            // "im:<sip:a@x><sip:b@x>" splits into "sip:a@x" and "sip:b@x"; a piece without a sip
            // or sips scheme and without '@', such as a tel number, is dropped.
            foreach (string part in rest.Split(new[] { '<', '>', ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string p = part.Trim();
                string s;
                string r;
                if (SplitScheme(p, out s, out r) && (s == "sip" || s == "sips"))
                {
                    // sips addresses are rewritten to sip, like CallUri does for a sips URI.
                    participants.Add("sip:" + r);
                }
                else if (p.Contains("@"))
                {
                    participants.Add("sip:" + p);
                }
            }
            return participants;
        }

        private static bool SplitScheme(string uri, out string scheme, out string rest)
        {
            scheme = null;
            rest = null;
            if (string.IsNullOrWhiteSpace(uri))
            {
                return false;
            }
            uri = uri.Trim().Trim('"');
            int colon = uri.IndexOf(':');
            // Rejects input with no colon or one at the start, such as ":abc".
            if (colon <= 0)
            {
                return false;
            }
            // Only the scheme is lower-cased; rest keeps its original case.
            scheme = uri.Substring(0, colon).ToLowerInvariant();
            rest = uri.Substring(colon + 1);
            return true;
        }
        #endregion

        #region Registration
        /// <summary>
        /// The tel: and callto: links open the add-in installed in installPath
        /// </summary>
        public bool IsCurrentGaldeviaFlareURIHandler(string installPath)
        {
            if (string.IsNullOrEmpty(installPath))
            {
                return false;
            }
            foreach (string scheme in RegisteredSchemes)
            {
                // A missing key gives null, which makes the check below fail for that scheme.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CLASSES_KEY + scheme + "\\" + COMMAND_KEY))
                {
                    string command = key == null ? null : key.GetValue(string.Empty) as string;
                    // A case-insensitive substring test of the default command value; every
                    // registered scheme has to match for true.
                    if (command == null || command.IndexOf(installPath, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Registers the add-in's executable (procName in installPath) as the user's handler of tel: and callto: links
        /// </summary>
        public bool SetCurrentGaldeviaFlareURIHandler(string installPath, string procName)
        {
            // ".exe" is appended only when procName does not already end with it.
            string exe = Path.Combine(installPath, procName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? procName : procName + ".exe");
            try
            {
                foreach (string scheme in RegisteredSchemes)
                {
                    // CreateSubKey opens the key if it exists, so an earlier registration is
                    // overwritten.
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CLASSES_KEY + scheme))
                    {
                        key.SetValue(string.Empty, "URL:" + scheme + " Protocol");
                        // The empty "URL Protocol" value is what makes the shell treat the key as
                        // a URL scheme handler.
                        key.SetValue("URL Protocol", string.Empty);
                        using (RegistryKey command = key.CreateSubKey(COMMAND_KEY))
                        {
                            // The shell puts the launched URI in place of %1 in quotes;
                            // ProcessURIArgs and SplitScheme strip those quotes again.
                            command.SetValue(string.Empty, "\"" + exe + "\" \"%1\"");
                        }
                    }
                }
                Log(URIHandlerLogMessageType.LOG_INFO, "Registered " + exe + " for " + string.Join(", ", RegisteredSchemes));
                return true;
            }
            catch (Exception e)
            {
                // Keys already written for earlier schemes stay in place when a later scheme
                // fails.
                Log(URIHandlerLogMessageType.LOG_ERROR, "Registration failed: " + e.Message);
                return false;
            }
        }
        #endregion

        private void Log(URIHandlerLogMessageType type, string message)
        {
            // Copying the delegate before the null check keeps a handler removed in between from
            // being called as null; with no subscriber the line is lost.
            EventHandler<URIHandlerLogEventArgs> handler = LogRequestFromURIHandler;
            if (handler != null)
            {
                handler(this, new URIHandlerLogEventArgs(type, LOGTAG + message));
            }
        }
    }
}

/*
 * Turns HTTP responses from a REST call service into plain values for callers: strings, string
 * lists and key/value dictionaries. Each public handler checks the response status code, parses
 * the XML body with LINQ to XML and copies out selected attributes or element values. Some
 * handlers are given the body already read as a string. The call-forwarding handlers read the body
 * themselves through ConvertHTTPWebResponseToString, which closes the response. The parsing
 * handlers catch every exception except OutOfMemoryException, log it through the ILogger taken
 * from the service locator, and return whatever they had built so far.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace RestProvider
{
    public class RestAdapter
    {
        #region Constructor

        public RestAdapter()
        {
        }

        #endregion

        #region Rest Response Handling

        /// <summary>
        /// Expects the body already read into myRspMsg; the response itself is only used for its
        /// status code. Only a 201 Created response fills the dictionary, with "sessionid" from the
        /// href attribute of originator/connection and "state" from its state child. Any other
        /// status gives an empty dictionary. Errors are logged rather than thrown, so if the state
        /// element is missing the caller still gets a dictionary holding only "sessionid".
        /// </summary>
        public StringStringDictionary HandleMakeCallResponse(HttpWebResponse response, string myRspMsg)
        {
            StringStringDictionary myReturn = new StringStringDictionary();
            try
            {
                XElement myDoc = XElement.Parse(myRspMsg);
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    myReturn.Add("sessionid", myDoc.Element("originator").Element("connection").Attribute("href").Value);
                    myReturn.Add("state", myDoc.Element("originator").Element("connection").Element("state").Value);
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "Make Call fail when handle make call response: " + ex.Message);
            }

            return myReturn;
        }

        /// <summary>
        /// Collects the rel attribute of each link element, in document order. Where the links sit
        /// depends on the status: under originator/connection for 201 Created, and directly under
        /// the root for 202 Accepted or 200 OK. Any other status yields an empty list. The list is
        /// created outside the try, so a link without rel stops the loop, but the rels gathered
        /// before it are still returned.
        /// </summary>
        public IList<string> GetMySupportedFunctionsFromRsp(HttpWebResponse response, string myRspMsg)
        {
            IList<string> mySupportedFunctions = new List<string>();

            try
            {
                XElement myDoc = XElement.Parse(myRspMsg);

                if (response.StatusCode == HttpStatusCode.Created)
                    // Present all links as a list of values for UCC to use.
                {
                    IEnumerable<XElement> links = myDoc.Element("originator").Element("connection").Elements("link");
                    foreach (var link in links)
                    {
                        mySupportedFunctions.Add(link.Attribute("rel").Value);
                    }
                }

                if (response.StatusCode == HttpStatusCode.Accepted || response.StatusCode == HttpStatusCode.OK)
                {
                    IEnumerable<XElement> links = myDoc.Elements("link");
                    foreach (var link in links)
                    {
                        mySupportedFunctions.Add(link.Attribute("rel").Value);
                    }
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "Make Call fail when get supported functions from response: " + ex.Message);
            }

            return mySupportedFunctions;
        }

        /// <summary>
        /// Reads the body itself, so the response must not have been read before, and it is closed
        /// afterwards. The body is logged at Information level before parsing. Only a 201 Created
        /// response yields the root's href attribute; every other case, including a parse failure,
        /// returns an empty string.
        /// </summary>
        public string HandleCallForwardingResponse(HttpWebResponse response)
        {
            var href = string.Empty;
            try
            {
                var restContent = ConvertHTTPWebResponseToString(response);
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Call forwarding response: " + restContent);
                XElement xdoc = XElement.Parse(restContent);
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    href = xdoc.Attribute("href").Value;
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "Call forwarding fail when handle call forwarding response: " + ex.Message);
            }

            return href;
        }

        public StringStringDictionary HandleCallForwardingStatusResponse(HttpWebResponse response)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "GetCallForwardingStatus Response: \r\n" + response.Headers.ToString());
            var callForwardStatusDictionary = new StringStringDictionary();
            try
            {
                var restContent = ConvertHTTPWebResponseToString(response);
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "HandleCallForwardingStatusResponse: \r\n" + restContent);
                XElement xdoc = XElement.Parse(restContent);
                // A root with no child elements leaves the dictionary empty. Otherwise the shape
                // of the forward element picks the parser: a forward with children carries a
                // nested endpoint-uri, while an empty forward holds the target only inside its
                // href. A root without a forward element throws at this check and is logged, and
                // an empty dictionary is returned.
                if (xdoc.HasElements)
                {
                    if (xdoc.Element("forward").HasElements)
                    {
                        callForwardStatusDictionary = HandleDefaultCallForwardingResponse(xdoc);
                    }
                    else
                    {
                        callForwardStatusDictionary = HandleSpecificCallForwardingResponse(xdoc);
                    }
                }
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "Call forwarding fail when handle call forwarding status response: " + ex.Message);
            }

            return callForwardStatusDictionary;
        }

        private StringStringDictionary HandleDefaultCallForwardingResponse(XElement callElement)
        {
            StringStringDictionary callForwardStatusDictionary = new StringStringDictionary();
            var href = callElement.Element("forward").Element("endpoint").Element("endpoint-uri").Value;
            callForwardStatusDictionary.Add("endpointuri", href);
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Call Forwarded to Line: " + href);

            var forwardhref = callElement.Element("forward").Attribute("href").Value;
            callForwardStatusDictionary.Add("forwardhref", forwardhref);
            return callForwardStatusDictionary;
        }

        private StringStringDictionary HandleSpecificCallForwardingResponse(XElement callElement)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Handling specific call forwarding response");
            StringStringDictionary callForwardStatusDictionary = new StringStringDictionary();
            var callElementString = callElement.Element("forward").ToString();
            // Takes the text from the last "tel:" up to the last double quote in the serialized
            // forward element, then undoes the %2b and %3b escapes. For example, <forward
            // href="/fwd/tel:%2b123" /> is cut after 123, giving tel:%2b123, which becomes
            // tel:+123. The Substring index is taken from the uncut string, which works because
            // "tel:" lies before the closing quote. If there is no "tel:" at all, Substring throws
            // and the caller logs it.
            var href = callElementString.Remove(callElementString.LastIndexOf('\"')).Substring(callElementString.LastIndexOf("tel:")).Replace("%2b", "+").Replace("%3b", ";");
            callForwardStatusDictionary.Add("endpointuri", href);
            
            var forwardhref = callElement.Element("forward").Attribute("href").Value;

            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Call Forwarded to Line: " + href);

            callForwardStatusDictionary.Add("forwardhref", forwardhref);
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Href: " + href);
            return callForwardStatusDictionary;
        }

        public StringStringDictionary HandleEC500StatusResponse(HttpWebResponse response)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "HandleEC500Status Response: \r\n" + response.Headers.ToString());
            var callForwardStatusDictionary = new StringStringDictionary();
            return callForwardStatusDictionary;
        }

        public StringStringDictionary HandleSACStatusResponse(HttpWebResponse response)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "HandleSACStatus Response: \r\n" + response.Headers.ToString());
            var sacStatusDictionary = new StringStringDictionary();
            return sacStatusDictionary;
        }
        #endregion

        #region Utility
        /// <summary>
        /// Reads the whole body as UTF-8 and closes the response before returning, so a response's
        /// body can be read this way only once.
        /// </summary>
        public string ConvertHTTPWebResponseToString(HttpWebResponse response)
        {
            using (Stream objStream = response.GetResponseStream())
            {
                using (StreamReader objReader = new StreamReader(objStream, Encoding.UTF8))
                {
                    string htmlText = objReader.ReadToEnd();
                    response.Close();
                    objStream.Close();
                    objReader.Close();
                    return htmlText;
                }
            }
        }
        #endregion
    }
}

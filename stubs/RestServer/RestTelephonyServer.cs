// Stands in for the REST telephony server (the CS1K REST server and the IP Office REST server) that RestProvider and
// IPORestProvider reach over HTTP: a small HttpListener server on 127.0.0.1 that answers each request from its content.
// Calls: POST /calls makes a call (201 Created, <call><originator><connection href><state><link rel/>); a GET of the
// connection href follows the call (connecting, then connected at the second query); POST {connection}/{action} runs an
// action allowed by the state's links (202 Accepted), else 409; a transfer names another connected or held call of the user
// (<transfer><connection href/>): the two far ends are left together and both calls leave the user (disconnected).
// GET /calls lists the calls (incoming ones from Ring).
// Forwarding: GET/POST {..}/forwards reads/sets the forward, DELETE {forward href} cancels it.
// It serves at most maxRequests requests and stops by itself after lifetimeMs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace RestServer
{
    public class RestTelephonyServer : IDisposable
    {
        private class Connection
        {
            public string Href;
            public string State;
            public string Remote;
            public bool Outgoing;
            public int Queries;
        }

        // Links (allowed actions) by state, and the state each action leads to
        private static readonly Dictionary<string, string[]> Links = new Dictionary<string, string[]>
        {
            { "connecting", new[] { "disconnect" } },
            { "alerting", new[] { "answer", "redirect", "disconnect" } },
            { "connected", new[] { "hold", "generate_dtmf", "transfer", "disconnect" } },
            { "held", new[] { "retrieve", "transfer", "disconnect" } },
        };
        private static readonly Dictionary<string, string> Actions = new Dictionary<string, string>
        {
            { "disconnect", "disconnected" }, { "answer", "connected" }, { "hold", "held" },
            { "retrieve", "connected" }, { "redirect", "redirected" }, { "generate_dtmf", null }, { "transfer", "disconnected" },
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly Timer lifetime;
        private readonly string user;
        private readonly string password;
        private readonly int maxRequests;
        private readonly List<Connection> connections = new List<Connection>();
        private readonly Dictionary<string, XElement> forwards = new Dictionary<string, XElement>();
        private int nextId;

        public int Port { get; private set; }
        public string Address { get { return "127.0.0.1"; } }

        /// <summary>The DTMF digits received, in order</summary>
        public string Dtmf { get; private set; } = string.Empty;

        /// <summary>
        /// Starts the server on a free port of 127.0.0.1; with a user, every request needs his basic credentials
        /// </summary>
        public RestTelephonyServer(string user = null, string password = null, int maxRequests = 2000, int lifetimeMs = 120000)
        {
            this.user = user;
            this.password = password;
            this.maxRequests = maxRequests;

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
            lifetime = new Timer(_ => Dispose(), null, lifetimeMs, Timeout.Infinite);
        }

        /// <summary>
        /// An incoming call from remoteUri to the user: alerting until answered; returns its connection href
        /// </summary>
        public string Ring(string remoteUri)
        {
            lock (connections)
            {
                Connection connection = new Connection { Href = NewHref("/calls/{0}/connections/1"), State = "alerting", Remote = remoteUri };
                connections.Add(connection);
                return connection.Href;
            }
        }

        public void Dispose()
        {
            lifetime.Dispose();
            if (listener.IsListening)
            {
                listener.Stop();
            }
        }

        private void Serve()
        {
            try
            {
                for (int i = 0; i < maxRequests && listener.IsListening; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        lock (connections)
                        {
                            Answer(context);
                        }
                    }
                    catch (Exception ex)
                    {
                        Send(context, HttpStatusCode.BadRequest, new XElement("error", ex.Message));
                    }
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
            finally
            {
                Dispose();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();

            if (user != null && request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)))
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"telephony\"");
                Send(context, HttpStatusCode.Unauthorized, new XElement("error", "unauthorized"));
                return;
            }

            Connection connection = connections.FirstOrDefault(c => new Uri(c.Href).AbsolutePath == path);
            Connection actionOn = connections.FirstOrDefault(c => path.StartsWith(new Uri(c.Href).AbsolutePath + "/"));

            if (request.HttpMethod == "GET" && path == string.Empty)
            {
                // service document: every function the server offers
                Send(context, HttpStatusCode.OK, new XElement("service", Actions.Keys.Select(a => new XElement("link", new XAttribute("rel", a), new XAttribute("href", Absolute("/calls"))))));
            }
            else if (request.HttpMethod == "POST" && path == "/calls")
            {
                XElement call = XElement.Parse(body);
                string destination = (string)call.Element("destination").Element("endpoint-uri");
                if (!IsDiallable(destination))
                {
                    Send(context, HttpStatusCode.BadRequest, new XElement("error", "invalid destination " + destination));
                    return;
                }
                Connection made = new Connection { Href = NewHref("/calls/{0}/connections/1"), State = "connecting", Remote = destination, Outgoing = true };
                connections.Add(made);
                context.Response.AddHeader("Location", made.Href);
                Send(context, HttpStatusCode.Created, new XElement("call", new XElement("originator", ConnectionXml(made))));
            }
            else if (request.HttpMethod == "GET" && path == "/calls")
            {
                Send(context, HttpStatusCode.OK, new XElement("calls", connections.Where(c => Links.ContainsKey(c.State)).Select(c =>
                    new XElement("connection", new XAttribute("href", c.Href), new XElement("state", c.State), new XElement("remote-uri", c.Remote)))));
            }
            else if (request.HttpMethod == "GET" && connection != null)
            {
                // the far end answers an outgoing call at the second state query
                if (connection.Outgoing && connection.State == "connecting" && ++connection.Queries >= 2)
                {
                    connection.State = "connected";
                }
                Send(context, HttpStatusCode.OK, ConnectionXml(connection));
            }
            else if (request.HttpMethod == "POST" && actionOn != null)
            {
                string action = path.Substring(new Uri(actionOn.Href).AbsolutePath.Length + 1);
                string[] allowed;
                Connection target = (action != "transfer") ? null : connections.FirstOrDefault(c => c != actionOn && Links.ContainsKey(c.State) &&
                    Links[c.State].Contains("transfer") && c.Href == (string)XElement.Parse(body).Element("connection").Attribute("href"));
                if (!Links.TryGetValue(actionOn.State, out allowed) || !allowed.Contains(action) || (action == "transfer" && target == null) ||
                    (action == "redirect" && !IsDiallable((string)XElement.Parse(body).Element("endpoint-uri"))))
                {
                    Send(context, HttpStatusCode.Conflict, new XElement("error", action + " not allowed in state " + actionOn.State));
                    return;
                }
                if (action == "generate_dtmf")
                {
                    Dtmf += (string)XElement.Parse(body).Element("digits");
                }
                actionOn.State = Actions[action] ?? actionOn.State;
                if (target != null)
                {
                    target.State = Actions[action];
                }
                Send(context, HttpStatusCode.Accepted, ConnectionXml(actionOn));
            }
            else if (path.EndsWith("/forwards"))
            {
                AnswerForwards(context, path, body);
            }
            else if (request.HttpMethod == "DELETE" && path.Contains("/forwards/"))
            {
                string collection = path.Substring(0, path.LastIndexOf('/'));
                XElement forward;
                if (forwards.TryGetValue(collection, out forward) && new Uri(forward.Attribute("href").Value).AbsolutePath == path)
                {
                    forwards.Remove(collection);
                    Send(context, HttpStatusCode.NoContent, null);
                }
                else
                {
                    Send(context, HttpStatusCode.NotFound, new XElement("error", "no forward " + path));
                }
            }
            else
            {
                Send(context, HttpStatusCode.NotFound, new XElement("error", "no resource " + path));
            }
        }

        private void AnswerForwards(HttpListenerContext context, string path, string body)
        {
            XElement forward;
            if (context.Request.HttpMethod == "GET")
            {
                XElement list = new XElement("forwards");
                if (forwards.TryGetValue(path, out forward))
                {
                    list.Add(forward);
                }
                Send(context, HttpStatusCode.OK, list);
            }
            else if (context.Request.HttpMethod == "POST")
            {
                string destination = (string)XElement.Parse(body).Element("endpoint").Element("endpoint-uri");
                if (!IsDiallable(destination))
                {
                    Send(context, HttpStatusCode.BadRequest, new XElement("error", "invalid forward destination " + destination));
                    return;
                }
                forward = new XElement("forward", new XAttribute("href", NewHref(path + "/{0}")), new XElement("endpoint", new XElement("endpoint-uri", destination)));
                forwards[path] = forward;
                context.Response.AddHeader("Location", forward.Attribute("href").Value);
                Send(context, HttpStatusCode.Created, forward);
            }
            else
            {
                Send(context, HttpStatusCode.MethodNotAllowed, new XElement("error", context.Request.HttpMethod));
            }
        }

        private XElement ConnectionXml(Connection connection)
        {
            string[] allowed;
            Links.TryGetValue(connection.State, out allowed);
            return new XElement("connection", new XAttribute("href", connection.Href), new XElement("state", connection.State),
                (allowed ?? new string[0]).Select(a => new XElement("link", new XAttribute("rel", a), new XAttribute("href", connection.Href + "/" + a))));
        }

        private static bool IsDiallable(string uri)
        {
            return uri != null && uri.StartsWith("tel:") && uri.Length > 4 && uri.Substring(4).TrimStart('+').All(c => char.IsDigit(c) || c == '*' || c == '#')
                && uri.Substring(4).Any(char.IsDigit);
        }

        private string NewHref(string format)
        {
            return Absolute(string.Format(format, ++nextId));
        }

        private string Absolute(string path)
        {
            return "http://" + Address + ":" + Port + path;
        }

        private static void Send(HttpListenerContext context, HttpStatusCode status, XElement body)
        {
            context.Response.StatusCode = (int)status;
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(body.ToString());
                context.Response.ContentType = "application/xml";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
            }
            context.Response.Close();
        }
    }
}

// Stand-in for the update web service, which is outside this product: a small SOAP 1.1 over HTTP server
// for the one operation IsThereAnyUpdatebyPlatform. It answers from a versions file read at each call,
// one application a line: name|latest version|download location|release note;release note...
// It returns the latest version's data only when that version is newer than the one asked about, else nothing.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public class UpdateServer
    {
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace service = "http://tempuri.org/";

        private readonly string versionsFile;
        private readonly HttpListener listener = new HttpListener();

        public UpdateServer(string versionsFile, string prefix)
        {
            this.versionsFile = versionsFile;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string answer;
                try
                {
                    XElement request;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        request = XDocument.Load(reader).Descendants().First(element => element.Name.LocalName == "versionPlatformData");
                    }

                    answer = envelope(new XElement(service + "IsThereAnyUpdatebyPlatformResponse", findNewerVersion(
                        (string)request.Elements().FirstOrDefault(element => element.Name.LocalName == "ApplicationName"),
                        (string)request.Elements().FirstOrDefault(element => element.Name.LocalName == "VersionNumber"))));
                }
                catch (Exception exception)
                {
                    context.Response.StatusCode = 500;
                    answer = envelope(new XElement(soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", exception.Message)));
                }

                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private XElement findNewerVersion(string applicationName, string versionNumber)
        {
            foreach (var fields in File.ReadAllLines(versionsFile).Select(line => line.Split('|')).Where(fields => fields.Length >= 3))
            {
                if (string.Equals(fields[0].Trim(), applicationName, StringComparison.OrdinalIgnoreCase)
                    && Version.Parse(fields[1].Trim()) > Version.Parse(versionNumber))
                {
                    var notes = fields.Length > 3 ? fields[3].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    return new XElement(service + "IsThereAnyUpdatebyPlatformResult",
                        new XElement(service + "VersionNumber", fields[1].Trim()),
                        new XElement(service + "HttpVersionLocation", fields[2].Trim()),
                        new XElement(service + "ReleaseNotes", notes.Select(note => new XElement(service + "string", note.Trim()))));
                }
            }

            return null;
        }

        private static string envelope(XElement body)
        {
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", body)).ToString();
        }
    }
}

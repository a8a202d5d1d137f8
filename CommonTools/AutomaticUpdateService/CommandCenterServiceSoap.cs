/*
 * Calls the update web service's single operation, which reports the latest version available for
 * an application, model, platform and culture. The request body is serialized with XmlSerializer
 * into an XDocument, wrapped in a SOAP 1.1 envelope and posted over HTTP with WebClient. The first
 * element inside the reply's Body is either a SOAP fault, which is turned into an
 * InvalidOperationException, or is deserialized into the response body. The Request and Response
 * classes only carry the Body objects that XmlSerializer reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace CommonTools.AutomaticUpdateService
{
    /// <summary>
    /// Contract of the update web service
    /// </summary>
    public interface CommandCenterServiceSoap
    {
        IsThereAnyUpdatebyPlatformResponse IsThereAnyUpdatebyPlatform(IsThereAnyUpdatebyPlatformRequest request);
    }

    public static class CommandCenterServiceNamespaces
    {
        public const string Service = "http://tempuri.org/";
        public const string SoapEnvelope = "http://schemas.xmlsoap.org/soap/envelope/";
    }

    public class VersionPlatformData
    {
        public string ApplicationName { get; set; }
        public string VersionNumber { get; set; }
        public string SystemModel { get; set; }
        public string Platform { get; set; }
        public string Culture { get; set; }
    }

    public class LatestVersionData
    {
        public string VersionNumber { get; set; }
        public string HttpVersionLocation { get; set; }

        /// <summary>
        /// Each release note is an element named string and is read back as a string, although the
        /// list is typed as object.
        /// </summary>
        [XmlArrayItem("string", typeof(string))]
        public List<object> ReleaseNotes { get; set; }
    }

    /// <summary>
    /// The root name and namespace must match the operation's element, because this element is the
    /// one placed inside the envelope's Body.
    /// </summary>
    [XmlRoot("IsThereAnyUpdatebyPlatform", Namespace = CommandCenterServiceNamespaces.Service)]
    public class IsThereAnyUpdatebyPlatformRequestBody
    {
        public VersionPlatformData versionPlatformData;

        public IsThereAnyUpdatebyPlatformRequestBody()
        {
        }

        public IsThereAnyUpdatebyPlatformRequestBody(VersionPlatformData versionPlatformData)
        {
            this.versionPlatformData = versionPlatformData;
        }
    }

    [XmlRoot("IsThereAnyUpdatebyPlatformResponse", Namespace = CommandCenterServiceNamespaces.Service)]
    public class IsThereAnyUpdatebyPlatformResponseBody
    {
        /// <summary>
        /// Filled from the reply's child element of this name; a missing element leaves it null.
        /// </summary>
        public LatestVersionData IsThereAnyUpdatebyPlatformResult;
    }

    public class IsThereAnyUpdatebyPlatformRequest
    {
        public IsThereAnyUpdatebyPlatformRequestBody Body;
    }

    public class IsThereAnyUpdatebyPlatformResponse
    {
        public IsThereAnyUpdatebyPlatformResponseBody Body;
    }

    /// <summary>
    /// SOAP 1.1 over HTTP client of the update web service
    /// </summary>
    public class CommandCenterServiceSoapClient : CommandCenterServiceSoap
    {
        private static readonly XNamespace soap = CommandCenterServiceNamespaces.SoapEnvelope;

        public CommandCenterServiceSoapClient(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public IsThereAnyUpdatebyPlatformResponse IsThereAnyUpdatebyPlatform(IsThereAnyUpdatebyPlatformRequest request)
        {
            var body = new XDocument();
            using (var writer = body.CreateWriter())
            {
                new XmlSerializer(typeof(IsThereAnyUpdatebyPlatformRequestBody)).Serialize(writer, request.Body);
            }

            // The serialized body's root element is placed under soap:Body, which gives Envelope,
            // then Body, then the operation element.
            var envelope = new XDocument(new XElement(soap + "Envelope", new XElement(soap + "Body", body.Root)));

            string answer;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                // SOAP 1.1 expects the action URI in quotes: the service namespace followed by the
                // operation name.
                client.Headers["SOAPAction"] = "\"" + CommandCenterServiceNamespaces.Service + "IsThereAnyUpdatebyPlatform\"";
                answer = client.UploadString(Url, envelope.ToString());
            }

            // Takes the first element inside Body; an empty Body makes First throw
            // InvalidOperationException.
            var answerBody = XDocument.Parse(answer).Root.Element(soap + "Body").Elements().First();
            if (answerBody.Name == soap + "Fault")
            {
                // The faultstring child of a SOAP 1.1 fault has no namespace, hence the
                // unqualified name; a missing faultstring gives a null message.
                throw new InvalidOperationException((string)answerBody.Element("faultstring"));
            }

            return new IsThereAnyUpdatebyPlatformResponse
            {
                Body = (IsThereAnyUpdatebyPlatformResponseBody)new XmlSerializer(typeof(IsThereAnyUpdatebyPlatformResponseBody)).Deserialize(answerBody.CreateReader())
            };
        }
    }
}

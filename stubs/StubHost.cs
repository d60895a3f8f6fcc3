// Stand-in web server for trying WebServiceCall here: it serves the .asmx services in this folder
// on 127.0.0.1 through Mono's own System.Web, which answers "?WSDL" and SOAP 1.2 calls.
// Usage: mono stubs/bin/StubHost.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Hosting;

public class StubHost : MarshalByRefObject
{
    static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string site = Path.GetDirectoryName(Path.GetDirectoryName(typeof(StubHost).Assembly.Location));
        StubHost host = (StubHost)ApplicationHost.CreateApplicationHost(typeof(StubHost), "/", site);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Serving " + site + " on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            string[][] headers = request.Headers.AllKeys.Select(k => new[] { k, request.Headers[k] }).ToArray();
            string[][] responseHeaders;
            int status;
            byte[] output = host.Process(request.HttpMethod, request.Url.AbsolutePath.TrimStart('/'),
                request.Url.Query.TrimStart('?'), headers, body.ToArray(), port, out status, out responseHeaders);
            context.Response.StatusCode = status;
            foreach (string[] header in responseHeaders)
            {
                if (header[0] != "Content-Length" && header[0] != "Transfer-Encoding")
                    context.Response.Headers.Add(header[0], header[1]);
            }
            context.Response.OutputStream.Write(output, 0, output.Length);
            context.Response.Close();
        }
    }

    /// <summary>Runs one request through ASP.NET inside the site's application domain.</summary>
    public byte[] Process(string verb, string page, string query, string[][] headers, byte[] body, int port,
        out int status, out string[][] responseHeaders)
    {
        StubRequest worker = new StubRequest(verb, page, query, headers, body, port);
        HttpRuntime.ProcessRequest(worker);
        worker.Done.WaitOne();
        status = worker.Status;
        responseHeaders = worker.ResponseHeaders.ToArray();
        return worker.Output.ToArray();
    }

    public override object InitializeLifetimeService()
    {
        return null;
    }
}

/// <summary>Hands the listener's verb, headers, body and port to ASP.NET and keeps its answer.</summary>
class StubRequest : SimpleWorkerRequest
{
    readonly string verb;
    readonly string[][] headers;
    readonly byte[] body;
    readonly int port;
    public int Status = 200;
    public readonly List<string[]> ResponseHeaders = new List<string[]>();
    public readonly MemoryStream Output = new MemoryStream();
    public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

    public StubRequest(string verb, string page, string query, string[][] headers, byte[] body, int port)
        : base(page, query, TextWriter.Null)
    {
        this.verb = verb;
        this.headers = headers;
        this.body = body;
        this.port = port;
    }

    /// <summary>
    /// SimpleWorkerRequest itself reports GET, port 80 and no preloaded body; these overrides pass
    /// on the listener's own verb, port and full request body, so SOAP POSTs reach the service.
    /// </summary>
    public override string GetHttpVerbName() { return verb; }
    public override int GetLocalPort() { return port; }
    public override byte[] GetPreloadedEntityBody() { return body; }
    public override bool IsEntireEntityBodyIsPreloaded() { return true; }

    public override string GetKnownRequestHeader(int index)
    {
        return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
    }

    public override string GetUnknownRequestHeader(string name)
    {
        string[] header = headers.FirstOrDefault(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase));
        return header == null ? null : header[1];
    }

    /// <summary>
    /// SimpleWorkerRequest drops the status and headers and writes the body as text to its
    /// TextWriter, here TextWriter.Null; these overrides keep the status, the headers and the raw
    /// bytes for Process to return.
    /// </summary>
    public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }

    public override void SendKnownResponseHeader(int index, string value)
    {
        ResponseHeaders.Add(new[] { GetKnownResponseHeaderName(index), value });
    }

    public override void SendUnknownResponseHeader(string name, string value)
    {
        ResponseHeaders.Add(new[] { name, value });
    }

    public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

    public override void EndOfRequest() { Done.Set(); }
}

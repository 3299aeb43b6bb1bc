/*
 * Tests the program against a local listener that answers one request with its Via header, so the
 * first test can tell the page came through the proxy. The second test checks that a wrong
 * password returns an empty string and sends nothing to the listener.
 */
using System.Net;
using SelroRo;
using Xunit;

public class ProgramTests
{
    const string Url = "http://127.0.0.1:8898/", Proxy = "http://127.0.0.1:8899";

    static Task<HttpListenerContext> Serve(HttpListener server)
    {
        server.Prefixes.Add(Url);
        server.Start();
        // The returned task completes on the first incoming request only.
        return server.GetContextAsync();
    }

    [Fact]
    public void MainPrintsThePageFetchedThroughTheProxy()
    {
        using var server = new HttpListener();
        Serve(server).ContinueWith(t =>
        {
            using (var w = new StreamWriter(t.Result.Response.OutputStream))
                w.Write("page via " + t.Result.Request.Headers["Via"]);
        });
        var output = new StringWriter();
        Console.SetOut(output);
        // Main gets the same argument order that getHtml takes.
        typeof(Program).Assembly.EntryPoint!.Invoke(null, new object[] { new[] { Url, "selro", "secret", Proxy, "10" } });
        Assert.Matches(@"^page via 1\.1 \S+ \(tinyproxy/", output.ToString());
    }

    [Fact]
    public void WrongPasswordIsRefusedBeforeThePage()
    {
        using var server = new HttpListener();
        var served = Serve(server);
        Assert.Equal("", Program.getHtml(Url, "selro", "wrong", Proxy, 10));
        // The task is still pending, so no request reached the listener.
        Assert.False(served.IsCompleted);
    }
}

// Stand-in for the game's clock server (own code): answers every GET with the current Unix time in milliseconds as text.
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class TimeServer
{
    public const string DefaultPrefix = "http://127.0.0.1:8431/";

    /// <summary>dotnet run --project stubs/TimeServer [prefix]</summary>
    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : DefaultPrefix;
        Start(prefix);
        Console.WriteLine("Time server listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts answering on prefix in the background; Stop or Close the listener to end it.</summary>
    public static HttpListener Start(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Thread thread = new Thread(() => Serve(listener));
        thread.IsBackground = true;
        thread.Start();
        return listener;
    }

    private static void Serve(HttpListener listener)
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
            try
            {
                HttpListenerResponse response = context.Response;
                if (context.Request.HttpMethod == "GET")
                {
                    byte[] body = Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                    response.ContentType = "text/plain";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    response.StatusCode = 405;
                }
                response.Close();
            }
            catch (Exception)
            {
                // The client went away; keep serving others.
            }
        }
    }
}

/*
 * Serves one loopback client on port 50050 and writes UTF-8 text to it, one newline-terminated
 * message for each Send call. The stream is set only once Start has accepted a connection, so Send
 * relies on that connection. Stop closes the stream, client and listener and then clears the
 * fields.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class TcpServer
{
    private TcpListener listener;
    private TcpClient client;
    private NetworkStream stream;
    public async Task Start()
    {
        // Only one connection is accepted. Stopping the listener ends a pending accept with one of
        // the caught exceptions, which are ignored; a port already in use is not caught.
        try
        {
            listener = new TcpListener(
            IPAddress.Loopback,
            50050);

            listener.Start();

            Console.WriteLine("Waiting Unity connection...");

            client = await listener.AcceptTcpClientAsync();

            stream = client.GetStream();

            Console.WriteLine("Unity connected");
        }
        catch (ObjectDisposedException)
        {
        }
        catch (SocketException e) when (e.SocketErrorCode != SocketError.AddressAlreadyInUse)
        {
        }
    }

    public async Task Send(string message)
    {
        // The trailing newline lets the reader split messages by line; for example, the message
        // {"a":1} goes out as the bytes of {"a":1} followed by a newline.
        byte[] bytes = Encoding.UTF8.GetBytes(message + "\n");

        await stream.WriteAsync(bytes, 0, bytes.Length);
        await stream.FlushAsync();
    }

    public void Stop()
    {
        Console.WriteLine("Stopping TCP Server...");
        try
        {
            // Each close has its own try, so a failure in one still lets the others run.
            stream?.Close();
        }
        catch { }
        try
        {
            client?.Close();
        }
        catch { }
        try
        {
            listener?.Stop();
        }
        catch { }
        stream = null;
        client = null;
        listener = null;
        Console.WriteLine("TCP Server Stopped");
    }
}

// Stand-in for the dashboard program (a Unity game) that the launcher installs and starts.
// Prints its arguments, joins the launcher's named pipe, then prints each line that the launcher's
// Direct Input host sends on 127.0.0.1:50050 until the launcher closes the connection.
using System;
using System.IO;
using System.IO.Pipes;
using System.Net.Sockets;

class Program
{
    static void Main(string[] args)
    {
        Console.WriteLine("Dashboard started with: " + string.Join(" ", args));

        var pipe = new NamedPipeClientStream(".", "iRacingDashboardLauncher", PipeDirection.InOut);
        try
        {
            pipe.Connect(2000);
            Console.WriteLine("Pipe connected");
        }
        catch (Exception e)
        {
            Console.WriteLine("Pipe not connected: " + e.Message);
        }

        using (var client = new TcpClient("127.0.0.1", 50050))
        using (var reader = new StreamReader(client.GetStream()))
        {
            Console.WriteLine("Direct Input host connected");
            string line;
            while ((line = reader.ReadLine()) != null)
                Console.WriteLine(line);
        }
        Console.WriteLine("Launcher closed the connection");
    }
}

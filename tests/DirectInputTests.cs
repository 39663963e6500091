/*
 * Checks that a held controller button reaches a TCP client as one JSON line, is not repeated
 * while it stays held, and is sent again after a release and a new press. The controller is a file
 * in a scratch folder named by DIRECTINPUT_DEVICES, and the server and service run on their own
 * STA thread with a Windows Forms message loop.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json;

public class DirectInputTests
{
    [Fact]
    public void PressIsSentOnceUntilReleased()
    {
        var devices = Path.Combine(Path.GetTempPath(), "launcher-devices-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(devices);
        var wheel = Path.Combine(devices, "wheel.txt");
        File.WriteAllText(wheel, "7");
        Environment.SetEnvironmentVariable("DIRECTINPUT_DEVICES", devices);

        // The host runs on a UI thread of its own, started as Form1 starts it.
        var tcpServer = new TcpServer();
        DirectInputService service = null;
        SynchronizationContext ui = null;
        var thread = new Thread(() =>
        {
            ui = new WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(ui);
            ui.Post(async _ =>
            {
                await tcpServer.Start();
                service = new DirectInputService(tcpServer);
                service.Start();
            }, null);
            Application.Run();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();

        TcpClient client = null;
        // Retries while the UI thread starts the server: 50 failures are caught with 100 ms
        // sleeps, about five seconds, and at i = 50 the filter no longer holds, so the 51st
        // SocketException ends the test.
        for (int i = 0; client == null; i++)
        {
            try { client = new TcpClient("127.0.0.1", 50050); }
            catch (SocketException) when (i < 50) { Thread.Sleep(100); }
        }
        var stream = client.GetStream();
        stream.ReadTimeout = 3000;
        var reader = new StreamReader(stream);

        try
        {
            Assert.Equal(7, JsonConvert.DeserializeObject<DirectInputContract>(reader.ReadLine()).ButtonNumber);

            stream.ReadTimeout = 500;
            // While the file still says 7, no second line may arrive within 500 ms; the read
            // timing out surfaces as an IOException.
            Assert.Throws<IOException>(() => reader.ReadLine());

            // Emptying the file releases the button, and the 300 ms pause gives the service time
            // to see the release before 7 is written again.
            File.WriteAllText(wheel, "");
            Thread.Sleep(300);
            File.WriteAllText(wheel, "7");
            stream.ReadTimeout = 3000;
            Assert.Equal(7, JsonConvert.DeserializeObject<DirectInputContract>(reader.ReadLine()).ButtonNumber);
        }
        finally
        {
            client.Close();
            // Send runs the shutdown on the UI thread and waits for it, so ExitThread ends
            // Application.Run before Join; service may still be null if the posted start never got
            // that far.
            ui.Send(_ =>
            {
                service?.Stop();
                tcpServer.Stop();
                Application.ExitThread();
            }, null);
            thread.Join();
        }
    }
}

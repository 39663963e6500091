/*
 * Opens a one-instance, two-way, byte-mode named pipe and starts an asynchronous wait for a single
 * client.
 */
using System;
using System.IO.Pipes;

public class LauncherPipeService
{
    private NamedPipeServerStream pipeServer;

    public void Start()
    {
        pipeServer = new NamedPipeServerStream(
            "iRacingDashboardLauncher",
            PipeDirection.InOut,
            1,
            PipeTransmissionMode.Byte,
            PipeOptions.Asynchronous
        );

        pipeServer.WaitForConnectionAsync();
    }
}

/*
 * Watches attached game controllers through DirectInput and forwards each button press as one JSON
 * line through the TCP server. Start creates DirectInput, enumerates devices and starts a WinForms
 * timer that polls every tracked joystick. Every 120th tick it enumerates again, adding new
 * devices and disposing ones that are gone. The joysticks list and lastButtonStates are shared by
 * refresh and polling and are keyed by instance GUID. Only a change from released to pressed
 * produces a message. Stop tears everything down in reverse order.
 */
using SharpDX.DirectInput;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

/// <summary>
/// Payload for one button press; Json.NET writes these public fields under their own names, so the
/// receiver must use the same names.
/// </summary>
public class DirectInputContract
{
    public Guid DeviceInstanceGuid;
    public string DeviceName;
    public int ButtonNumber;
}

public class DirectInputService
{
    private readonly TcpServer tcpServer;
    private Timer timer;
    private DirectInput directInput;

    /// <summary>
    /// Counts timer ticks since the last device enumeration and is reset to zero at 120.
    /// </summary>
    private int refreshCounter = 0;

    private readonly List<Joystick> joysticks
        = new List<Joystick>();

    /// <summary>
    /// Previous button states for each device instance GUID, updated in place while polling so that
    /// a held button is reported only once.
    /// </summary>
    private readonly Dictionary<Guid, bool[]> lastButtonStates
        = new Dictionary<Guid, bool[]>();

    public DirectInputService(TcpServer tcpServer)
    {
        this.tcpServer = tcpServer;
    }

    public void Start()
    {
        Console.WriteLine("=== Initializing DirectInput ===");
        directInput = new DirectInput();
        RefreshDevices();
        Console.WriteLine($"DirectInput Started. Devices Found: {joysticks.Count}");
        // A WinForms timer raises Tick on the message-loop thread, so refreshing and polling run
        // one after another there rather than in parallel.
        timer = new Timer();
        // 16 ms gives about 60 polls per second, so 120 ticks make the refresh period of roughly
        // two seconds.
        timer.Interval = 16;
        timer.Tick += (_, __) =>
        {
            UpdateDirectInput();
        };
        timer.Start();
        Console.WriteLine("DirectInput Timer Started");
    }

    /// <summary>
    /// Reconciles the joysticks list with the attached controllers: it acquires and adds new ones,
    /// then unacquires, disposes and removes any that have vanished.
    /// </summary>
    private void RefreshDevices()
    {
        var currentDevices =
            directInput.GetDevices(
                DeviceClass.GameControl,
                DeviceEnumerationFlags.AttachedOnly
            );

        // 新しく接続されたJoystick
        foreach (var device in currentDevices)
        {
            bool exists = false;
            // Reading Information from a disposed joystick can throw; such an entry is skipped
            // here and handled by the removal pass below.
            foreach (var joystick in joysticks)
            {
                try
                {
                    if (joystick.Information.InstanceGuid ==
                        device.InstanceGuid)
                    {
                        exists = true;
                        break;
                    }
                }
                catch
                {
                    // Dispose済みではスキップ
                }
            }
            if (!exists)
            {
                Console.WriteLine("Joystick Connected: " + device.InstanceName);
                var joystick = new Joystick(directInput, device.InstanceGuid);

                // Acquire runs before Add, so a device that fails to acquire is never tracked.
                joystick.Acquire();
                joysticks.Add(joystick);

                // Every button starts as released, so a button already held when the device
                // connects is reported on the first poll.
                lastButtonStates[device.InstanceGuid] = new bool[128];
            }
        }

        // 切断されたJoystick
        for (int i = joysticks.Count - 1; i >= 0; i--)
        {
            // The list is walked from the end so that RemoveAt(i) only shifts entries that were
            // already checked.
            var joystick = joysticks[i];

            bool stillConnected = false;

            foreach (var device in currentDevices)
            {
                try
                {
                    if (device.InstanceGuid ==
                        joystick.Information.InstanceGuid)
                    {
                        stillConnected = true;
                        break;
                    }
                }
                catch
                {
                    // If this joystick's Information can't be read, the joystick is treated as
                    // disconnected.
                    stillConnected = false;
                    break;
                }
            }

            if (!stillConnected)
            {
                string deviceName = "Unknown";
                Guid instanceGuid = Guid.Empty;
                try
                {
                    deviceName = joystick.Information.ProductName;
                    instanceGuid = joystick.Information.InstanceGuid;
                }
                catch
                {
                    // 切断途中など情報取得できない場合
                }
                Console.WriteLine("Joystick Disconnected: " + deviceName);
                try
                {
                    joystick.Unacquire();
                }
                catch
                {
                    // 既に切断済みなど
                }
                try
                {
                    joystick.Dispose();
                }
                catch
                {
                }
                // The state entry is removed only when the GUID could be read.
                if (instanceGuid != Guid.Empty)
                {
                    lastButtonStates.Remove(instanceGuid);
                }
                joysticks.RemoveAt(i);
            }
        }
    }

    private void UpdateDirectInput()
    {
        refreshCounter++;
        // 120 ticks × 16 ms = 1920 ms. Refresh runs before the foreach, so the list is not changed
        // during enumeration and removed joysticks are not polled.
        if (refreshCounter >= 120) // 約2秒
        {
            refreshCounter = 0;
            RefreshDevices();
        }

        foreach (var joystick in joysticks)
        {
            try
            {
                joystick.Poll();
                var state = joystick.GetCurrentState();

                if (state == null)
                    continue;

                var currentButtons = state.Buttons;
                // Looked up by the joystick's own GUID, the same key RefreshDevices stored when it
                // added the joystick.
                var lastButtons =
                    lastButtonStates[
                        joystick.Information.InstanceGuid
                    ];

                for (int i = 0;
                     i < currentButtons.Length;
                     i++)
                {
                    bool pressed =
                        currentButtons[i];
                    bool wasPressed =
                        lastButtons[i];

                    // Only a released-to-pressed edge is sent. For example, button 3 going from
                    // false to true sends ButtonNumber 3 once, while holding or releasing it sends
                    // nothing.
                    if (pressed && !wasPressed)
                    {
                        SendButtonPressed(
                            joystick,
                            i
                        );
                    }

                    // Stored for every button, releases included, so the next press is detected
                    // again.
                    lastButtons[i] = pressed;
                }
            }
            catch (Exception e)
            {
                // Caught per joystick, so one failing device does not stop the others from being
                // polled on this tick.
                Console.WriteLine(
                    "DirectInput Error: " +
                    e.Message
                );
            }
        }
    }

    private void SendButtonPressed(
    Joystick joystick,
    int buttonNumber)
    {
        // ButtonNumber is the zero-based index into the state's button array.
        var contract =
            new DirectInputContract
            {
                DeviceInstanceGuid =
                    joystick.Information.InstanceGuid,

                DeviceName =
                    joystick.Information.ProductName,

                ButtonNumber =
                    buttonNumber
            };

        string json =
            Newtonsoft.Json.JsonConvert
            .SerializeObject(contract);

        Console.WriteLine(json);
        // Send appends a newline, so each press reaches the client as one JSON line.
        tcpServer.Send(json);
    }

    public void Stop()
    {
        Console.WriteLine("Stopping DirectInput...");

        // The timer stops first so that no tick polls devices while they are being disposed.
        timer?.Stop();
        timer?.Dispose();
        timer = null;

        foreach (var joystick in joysticks)
        {
            try
            {
                // The inner finally disposes the joystick even when Unacquire throws; the outer
                // catch logs the error and moves on to the next joystick.
                try
                {
                    joystick.Unacquire();
                }
                finally
                {
                    joystick.Dispose();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error disposing joystick: " + e.Message);
            }
        }
        joysticks.Clear();
        lastButtonStates.Clear();
        // DirectInput is disposed last, after every joystick created from it.
        directInput?.Dispose();
        directInput = null;
        Console.WriteLine("DirectInput Stopped");
    }
}

// Stand-in for the SharpDX.DirectInput package and the game controllers it reads, which these
// machines lack. Each file in the folder named by DIRECTINPUT_DEVICES is one attached controller:
// its name without extension is the controller's name, its text the numbers of the buttons held.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SharpDX.DirectInput
{
    public enum DeviceClass { GameControl }

    public enum DeviceEnumerationFlags { AttachedOnly }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; set; }
        public string InstanceName { get; set; }
        public string ProductName { get; set; }
        internal string FilePath;
    }

    public class JoystickState
    {
        public bool[] Buttons { get; } = new bool[128];
    }

    public class DirectInput : IDisposable
    {
        /// <summary>
        /// Both arguments are ignored in this stub, which lists every file in the folder, whereas
        /// SharpDX passes the device class and flags to DirectInput to filter the devices it
        /// enumerates.
        /// </summary>
        public DeviceInstance[] GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags flags)
        {
            var folder = Environment.GetEnvironmentVariable("DIRECTINPUT_DEVICES");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return new DeviceInstance[0];

            return Directory.GetFiles(folder).Select(path =>
            {
                var name = Path.GetFileNameWithoutExtension(path);
                using (var md5 = MD5.Create())
                {
                    return new DeviceInstance
                    {
                        InstanceGuid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name))),
                        InstanceName = name,
                        ProductName = name,
                        FilePath = path
                    };
                }
            }).ToArray();
        }

        public void Dispose() { }
    }

    public class Joystick : IDisposable
    {
        private DeviceInstance information;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            information = directInput
                .GetDevices(DeviceClass.GameControl, DeviceEnumerationFlags.AttachedOnly)
                .First(d => d.InstanceGuid == instanceGuid);
        }

        public DeviceInstance Information =>
            information ?? throw new ObjectDisposedException(nameof(Joystick));

        /// <summary>
        /// Acquire does nothing in this stub, while the SharpDX call obtains access to the device
        /// through DirectInput.
        /// </summary>
        public void Acquire() { }

        public void Unacquire() { }

        public void Poll()
        {
            if (!File.Exists(Information.FilePath))
                throw new IOException("Device not attached: " + Information.InstanceName);
        }

        public JoystickState GetCurrentState()
        {
            var state = new JoystickState();
            var text = File.ReadAllText(Information.FilePath);
            foreach (var number in text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                state.Buttons[int.Parse(number)] = true;
            return state;
        }

        public void Dispose()
        {
            information = null;
        }
    }
}

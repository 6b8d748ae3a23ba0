// Stand-in for the SelbeRix backdoor (developer command) channel: no server here. A host or a test
// hands a command to SendCommand, which passes it to the registered listeners.
using System.Collections.Generic;

namespace SelbeRix.Backdoor
{
    public static class BackdoorService
    {
        private static readonly List<IBackdoorListener> s_listeners = new List<IBackdoorListener>();

        public static void AddCommandListener(IBackdoorListener listener)
        {
            if (!s_listeners.Contains(listener))
            {
                s_listeners.Add(listener);
            }
        }

        public static void RemoveCommandListener(IBackdoorListener listener)
        {
            s_listeners.Remove(listener);
        }

        /// <summary>
        /// Passes the command to every registered listener.
        /// </summary>
        public static void SendCommand(BackdoorCommand command)
        {
            // A copy, since a listener may remove itself while handling the command.
            foreach (IBackdoorListener listener in s_listeners.ToArray())
            {
                listener.Call(command);
            }
        }
    }

    public class BackdoorCommand
    {
        public string Command;
        public string InputValue;
    }

    public interface IBackdoorListener
    {
        void Call(BackdoorCommand callCommand);
    }
}

// Stand-in for PygmyMonkey's Advanced Builder: the build's app parameters, read from the player.
using UnityEngine;

namespace PygmyMonkey.AdvancedBuilder {
    public class AppParameters {
        static readonly AppParameters current = new AppParameters();
        public static AppParameters Get { get { return current; } }

        public string bundleIdentifier { get { return Application.identifier; } }
    }
}

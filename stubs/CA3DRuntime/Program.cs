// Stand-in of CA3D.exe, the engine's game runtime, which is not rebuilt. BuildFrm.BuildEXE copies it from beside
// GalraNo.exe into the Windows build folder as "<game name>.exe", with the game's files in Data\. It opens one
// window titled with the game's name, read from Data\game.gdf (the game-items file of the engine stand-in's
// SaveGameItems), and draws, plays and loads nothing else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace CA3DRuntime
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // game.gdf names the engine stand-in's types by their assembly, CA3DEngine, which a built game's folder
            // lacks; they are compiled into this program. Beside the editor, CA3DEngine.dll itself is loaded.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => new AssemblyName(e.Name).Name == "CA3DEngine" ? typeof(Program).Assembly : null;
            string name = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            string file = Path.Combine(Application.StartupPath, "Data", "game.gdf");
            if (File.Exists(file))
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    // The file is the engine's whole state; its game record keeps the name under "name". The state's
                    // type may come from either assembly, so its Game field is read by name.
                    object state = new BinaryFormatter().Deserialize(stream);
                    var game = (IDictionary<string, object>)state.GetType().GetField("Game").GetValue(state);
                    if (game.TryGetValue("name", out object n)) name = (string)n;
                }
            }
            Application.Run(new Form { Text = name });
        }
    }
}

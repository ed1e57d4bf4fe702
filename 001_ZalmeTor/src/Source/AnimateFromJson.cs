/*
 * Loads pose keypoints from every JSON file in a fixed folder into one flat vector list, and
 * replays them through the main window's scene on a timer. The constructor builds the timer in a
 * stopped state and then runs Init, so all file reading happens during construction. Each tick
 * passes the whole list and a frame-based number to the scene, then advances a counter that wraps
 * at the file count.
 */
using CA3DCLR;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Threading;


namespace ZalmeTor.Source
{
    public class AnimateFromJson
    {
        readonly int MaxBones = 17;
        List<CA3D_VEC3> bones;

        DispatcherTimer FrameTimer;
        int FrameIndex = 0;
        int FrameCount = 0;

        public AnimateFromJson(int time_ms)
        {
            FrameTimer = new DispatcherTimer();
            FrameTimer.Interval = new TimeSpan(0, 0, 0, 0, time_ms);
            FrameTimer.Tick += FrameTimer_Tick;
            FrameTimer.Stop();

            Init();
        }

        void Init()
        {
            bones = new List<CA3D_VEC3>();

            string direction = "E:\\opjson\\";
            string[] files = Directory.GetFiles(direction, "*.json");
            // Counts files, not people, so a file with several "people" entries still adds only
            // one frame.
            FrameCount = files.Length;
            foreach (var file in files)
            {
                var jsonStr = File.ReadAllText(file);
                JObject root = JObject.Parse(jsonStr);
                foreach (JToken h in root["people"])
                {
                    var key = h["pose_keypoints_2d"].ToObject<float[]>();
                    int j = -1;
                    for (int i = 0; i < key.Length; i += 3)
                    {
                        j++;
                        // The triple positions listed here are dropped: a 75-value array gives 25
                        // triples, 10 of which are skipped, leaving 15 vectors per person.
                        if (j == 9 || j == 12 || j == 15 || j == 16 || j == 17 || j == 18 || j == 20 || j == 21 || j == 23 || j == 24)
                        {

                        }
                        else bones.Add(new CA3D_VEC3(key[i], key[i + 1], key[i + 2]));
                    }
                }
            }
        }

        public void Start()
        {

        }

        private void FrameTimer_Tick(object sender, EventArgs e)
        {
            // The second argument grows by 15 per frame, so FrameIndex 2 passes 30.
            App.MainWin.scene.EVNEBEX.AnimateHuman_CA3D(bones, FrameIndex * 15);
            FrameIndex++;
            if (FrameIndex >= FrameCount)
                FrameIndex = 0;
        }
    }
}

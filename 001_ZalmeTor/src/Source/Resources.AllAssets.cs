/*
 * Collects the non-null objects held by this Resources instance into one flat list of Asset, and
 * also returns the non-null actions on their own. GetAllAssets reads the top-level collections in
 * a fixed order. It then visits each non-null screen's child controls followed by the screens
 * themselves, and after that each non-null level's children followed by the levels. Null entries
 * are skipped at every step, and a null screen or level adds nothing, not even its children.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using ZalmeTor.Model;
using Newtonsoft.Json;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// The result is a new list; none of the source collections is changed. Order is fixed:
        /// top-level collections first, then all screen children, screens, level children and
        /// levels. Nothing is de-duplicated, so an object held in two collections appears twice.
        /// </summary>
        public List<Asset> GetAllAssets()
        {
            List<Asset> a = new List<Asset>();
            a.AddRange(font.Where(p => p != null).ToList());
            a.AddRange(language.Where(p => p != null).ToList());
            a.AddRange(gstring.Where(p => p != null).ToList());
            a.AddRange(texture.Where(p => p != null).ToList());
            a.AddRange(soundfile.Where(p => p != null).ToList());
            a.AddRange(videofile.Where(p => p != null).ToList());
            a.AddRange(variable.Where(p => p != null).ToList());
            a.AddRange(glist.Where(p => p != null).ToList());
            a.AddRange(gfile.Where(p => p != null).ToList());
            a.AddRange(shader.Where(p => p != null).ToList());
            a.AddRange(material.Where(p => p != null).ToList());
            a.AddRange(action.Where(p => p != null).ToList());
            // Children go in before their owners. For screens [S0, null, S1], the list gets S0's
            // children, then S1's children, and only then S0 and S1 in the later step.
            for(int i = 0; i < screen.Count; i++)
            {
                // Without this check, reading a child collection of a null screen would throw a
                // NullReferenceException. The null screen is also left out when screens are added
                // below.
                if (screen[i] != null)
                {
                    a.AddRange(screen[i].text.Where(p => p != null).ToList());
                    a.AddRange(screen[i].image.Where(p => p != null).ToList());
                    a.AddRange(screen[i].gbutton.Where(p => p != null).ToList());
                    a.AddRange(screen[i].progressbar.Where(p => p != null).ToList());
                    a.AddRange(screen[i].slider.Where(p => p != null).ToList());
                    a.AddRange(screen[i].joystickbutton.Where(p => p != null).ToList());
                    a.AddRange(screen[i].viewbox.Where(p => p != null).ToList());
                    a.AddRange(screen[i].soundctrl.Where(p => p != null).ToList());
                    a.AddRange(screen[i].mouse.Where(p => p != null).ToList());
                    a.AddRange(screen[i].keyboard.Where(p => p != null).ToList());
                    a.AddRange(screen[i].textbox.Where(p => p != null).ToList());
                    a.AddRange(screen[i].listbox.Where(p => p != null).ToList());
                    a.AddRange(screen[i].combobox.Where(p => p != null).ToList());
                    a.AddRange(screen[i].videoctrl.Where(p => p != null).ToList());
                    a.AddRange(screen[i].timer2d.Where(p => p != null).ToList());
                    a.AddRange(screen[i].animate2d.Where(p => p != null).ToList());
                }
            }
            // Screens are added after the loop, so they follow every screen's controls.
            a.AddRange(screen.Where(p => p != null).ToList());
            for(int i = 0; i < level.Count; i++)
            {
                // This check does the same job for levels as the screen check does for screens, so
                // a null level neither throws nor adds anything.
                if(level[i] != null)
                {
                    a.AddRange(level[i].animate.Where(p => p != null).ToList());
                    a.AddRange(level[i].area.Where(p => p != null).ToList());
                    a.AddRange(level[i].spline.Where(p => p != null).ToList());
                    a.AddRange(level[i].aura.Where(p => p != null).ToList());
                    a.AddRange(level[i].billboard.Where(p => p != null).ToList());
                    a.AddRange(level[i].camera.Where(p => p != null).ToList());
                    a.AddRange(level[i].controller.Where(p => p != null).ToList());
                    a.AddRange(level[i].elf.Where(p => p != null).ToList());
                    a.AddRange(level[i].light.Where(p => p != null).ToList());
                    a.AddRange(level[i].mesh.Where(p => p != null).ToList());
                    a.AddRange(level[i].amesh.Where(p => p != null).ToList());
                    a.AddRange(level[i].particlesystem.Where(p => p != null).ToList());
                    a.AddRange(level[i].soundbox.Where(p => p != null).ToList());
                    a.AddRange(level[i].timer.Where(p => p != null).ToList());
                    a.AddRange(level[i].wheeledvehicle.Where(p => p != null).ToList());
                    a.AddRange(level[i].skybox.Where(p => p != null).ToList());
                    a.AddRange(level[i].skydome.Where(p => p != null).ToList());
                    a.AddRange(level[i].line.Where(p => p != null).ToList());
                    a.AddRange(level[i].group.Where(p => p != null).ToList());
                    a.AddRange(level[i].water.Where(p => p != null).ToList());
                    a.AddRange(level[i].human.Where(p => p != null).ToList());
                    a.AddRange(level[i].postprocess.Where(p => p != null).ToList());
                }
            }
            // Levels go in last, after every level's children.
            a.AddRange(level.Where(p => p != null).ToList());
            return a;
        }

        /// <summary>
        /// Returns a new list of the non-null actions in their stored order. These are the same
        /// objects that GetAllAssets adds from the action collection.
        /// </summary>
        public List<ActionGame> GetAllActions()
        {
            return action.Where(p => p != null).ToList();
        }
    }
}

/*
 * Files assets into per-type slots and later retrieves them by type and index. Global kinds such
 * as fonts, textures, actions and shaders live in flat collections on Resources. Screen controls
 * live inside a screen object and scene objects inside a level object, both chosen by a second
 * scene index. SetAsset writes each asset at the slot equal to its own Index. GetAsset reads
 * global kinds and levels straight from that slot, but scans a screen's or level's child
 * collection, and the screen collection itself, for an element whose Index matches. A screen or
 * level has to be stored before any of its children, because child slots are reached through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeTor.Model;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// Stores the asset at the position given by its Index, picking the collection from
        /// AssetType. The `as` cast turns a type that does not match the kind into null, so such a
        /// call clears the slot rather than failing. An AssetType with no case stores nothing.
        /// </summary>
        public void SetAsset(Asset asset)
        {
            // idx is the slot within the target collection, and lidx picks the owning screen or
            // level for child kinds; global kinds ignore lidx.
            var idx = asset.Index;
            var lidx = asset.SceneIndex;

            switch (asset.AssetType)
            {
                // Global kinds go straight into a flat collection, for example a Texture with
                // Index 3 lands in texture[3].
                case ResourceType.Font: font[idx] = asset as Font; break;
                case ResourceType.Language: language[idx] = asset as Language; break;
                case ResourceType.Material: material[idx] = asset as Material; break;
                case ResourceType.GameString: gstring[idx] = asset as StringGame; break;
                case ResourceType.Texture: texture[idx] = asset as Texture; break;
                case ResourceType.SoundFile: soundfile[idx] = asset as SoundFile; break;
                case ResourceType.VideoFile: videofile[idx] = asset as VideoFile; break;
                case ResourceType.Variable: variable[idx] = asset as Variable; break;
                case ResourceType.List: glist[idx] = asset as ListGame; break;
                case ResourceType.GameFile: gfile[idx] = asset as FileGame; break;

                // Screen-bound kinds go into screen[lidx]; if that screen slot is still null,
                // reaching its child collection throws NullReferenceException.
                case ResourceType.Keyboard: screen[lidx].keyboard[idx] = asset as KeyboardGame; break;
                case ResourceType.Mouse: screen[lidx].mouse[idx] = asset as MouseGame; break;
                // Accelerometer and Joystick, like Fog, Firefly and Terrain below, are accepted
                // but not stored anywhere.
                case ResourceType.Accelerometer: break;
                case ResourceType.Joystick: break;
                case ResourceType.Timer2D: screen[lidx].timer2d[idx] = asset as Timer2D; break;
                case ResourceType.Animate2D: screen[lidx].animate2d[idx] = asset as Animate2D; break;

                case ResourceType.Text: screen[lidx].text[idx] = asset as Text; break;
                case ResourceType.Image: screen[lidx].image[idx] = asset as ImageGame; break;
                // Button, Link, CheckBox and OnOff all share gbutton, so two of these kinds with
                // the same Index on one screen overwrite each other.
                case ResourceType.Button: screen[lidx].gbutton[idx] = asset as ButtonGame; break;
                case ResourceType.Link: screen[lidx].gbutton[idx] = asset as ButtonGame; break;
                case ResourceType.CheckBox: screen[lidx].gbutton[idx] = asset as ButtonGame; break;
                case ResourceType.OnOff: screen[lidx].gbutton[idx] = asset as ButtonGame; break;
                case ResourceType.ProgressBar: screen[lidx].progressbar[idx] = asset as ProgressBarGame; break;
                case ResourceType.Slider: screen[lidx].slider[idx] = asset as Slider; break;
                case ResourceType.JoystickButton: screen[lidx].joystickbutton[idx] = asset as JoystickButton; break;
                case ResourceType.SoundCtrl: screen[lidx].soundctrl[idx] = asset as SoundCtrlGame; break;
                case ResourceType.ViewBox: screen[lidx].viewbox[idx] = asset as ViewBoxGame; break;
                case ResourceType.TextBox: screen[lidx].textbox[idx] = asset as TextBoxGame; break;
                case ResourceType.ListBox: screen[lidx].listbox[idx] = asset as CListBox; break;
                case ResourceType.ComboBox: screen[lidx].combobox[idx] = asset as CComboBox; break;
                case ResourceType.VideoCtrl: screen[lidx].videoctrl[idx] = asset as VideoCtrl; break;

                // A screen is placed at its own Index; children stored later with that SceneIndex
                // are reached through this slot.
                case ResourceType.Screen: screen[idx] = asset as ScreenGame; break;

                // Level-bound kinds go into level[lidx], which must already hold a Level, for
                // example an Area with Index 2 and SceneIndex 0 ends up in level[0].area[2].
                case ResourceType.SoundBox: level[lidx].soundbox[idx] = asset as SoundBox; break;
                case ResourceType.Area: level[lidx].area[idx] = asset as Area; break;
                case ResourceType.Spline: level[lidx].spline[idx] = asset as Spline; break;
                case ResourceType.ParticleSystem: level[lidx].particlesystem[idx] = asset as ParticleSystem; break;
                case ResourceType.Billboard: level[lidx].billboard[idx] = asset as Billboard; break;
                case ResourceType.Elf: level[lidx].elf[idx] = asset as Elf; break;
                case ResourceType.Camera: level[lidx].camera[idx] = asset as Camera; break;
                case ResourceType.StaticMesh: level[lidx].mesh[idx] = asset as Mesh; break;
                case ResourceType.AnimateMesh: level[lidx].amesh[idx] = asset as AnimateMesh; break;
                case ResourceType.Light: level[lidx].light[idx] = asset as Light; break;
                case ResourceType.Fog: break;
                case ResourceType.Aura: level[lidx].aura[idx] = asset as Aura; break;
                case ResourceType.Firefly: break;
                case ResourceType.Group: level[lidx].group[idx] = asset as Group; break;
                case ResourceType.Terrain: break;

                // Levels, actions and shaders are global and use idx alone.
                case ResourceType.Level: level[idx] = asset as Level; break;
                case ResourceType.Action: action[idx] = asset as ActionGame; break;
                case ResourceType.Shader: shader[idx] = asset as Shader; break;

                // The remaining level-bound kinds follow the same rule as the scene objects above.
                case ResourceType.Animator: level[lidx].animate[idx] = asset as Animate; break;
                case ResourceType.Controller: level[lidx].controller[idx] = asset as Controller; break;
                case ResourceType.Timer: level[lidx].timer[idx] = asset as Timer; break;
                case ResourceType.WheeledVehicle: level[lidx].wheeledvehicle[idx] = asset as WheeledVehicle; break;
                case ResourceType.SkyBox: level[lidx].skybox[idx] = asset as SkyBox; break;
                case ResourceType.SkyDome: level[lidx].skydome[idx] = asset as SkyDome; break;
                case ResourceType.Line: level[lidx].line[idx] = asset as LineGame; break;
                case ResourceType.Water: level[lidx].water[idx] = asset as Water; break;
                case ResourceType.Human: level[lidx].human[idx] = asset as Human; break;
                case ResourceType.PostProcess: level[lidx].postprocess[idx] = asset as PostProcess; break;
            }

        }
        /// <summary>
        /// Returns the stored asset of the given kind, or null when there is none. lidx defaults to
        /// -1, which only global kinds can use; child kinds need the owning screen or level index.
        /// </summary>
        public Asset GetAsset(ResourceType type, int idx, int lidx=-1)
        {
            // A negative index means "no asset" and returns null before any collection is touched.
            if(idx< 0) return null;
            switch (type)
            {
                // Global kinds are read by position, so the result is whatever SetAsset last wrote
                // at that slot, which may be null.
                case ResourceType.Font: return font[idx];
                case ResourceType.Language: return language[idx];
                case ResourceType.Material: return material[idx];
                case ResourceType.GameString: return gstring[idx];
                case ResourceType.Texture: return texture[idx];
                case ResourceType.SoundFile: return soundfile[idx];
                case ResourceType.VideoFile: return videofile[idx];
                case ResourceType.Variable: return variable[idx];
                case ResourceType.List: return glist[idx];
                case ResourceType.GameFile: return gfile[idx];

                // Screen children are found by scanning for the first non-null element whose Index
                // equals idx rather than by position, so the answer does not depend on where in
                // the collection the element sits. For example, a Slider stored with Index 2 under
                // screen 1 is found by GetAsset(Slider, 2, 1). When no element matches,
                // FirstOrDefault gives null.
                case ResourceType.Keyboard: return screen[lidx].keyboard.Where(p => p !=null && p.Index==idx).FirstOrDefault();
                case ResourceType.Mouse: return screen[lidx].mouse.Where(p => p != null && p.Index == idx).FirstOrDefault();
                // A break leaves the switch and reaches the final return null, so unstored kinds
                // always yield null.
                case ResourceType.Accelerometer: break;
                case ResourceType.Joystick: break;
                case ResourceType.Timer2D: return screen[lidx].timer2d.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Animate2D: return screen[lidx].animate2d.Where(p => p != null && p.Index == idx).FirstOrDefault();

                case ResourceType.Text: return screen[lidx].text.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.Image: return screen[lidx].image.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                // All four button-like kinds search gbutton by Index alone, so asking for a Link
                // can return whichever button-like control holds that Index.
                case ResourceType.Button: return screen[lidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Link: return screen[lidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.CheckBox: return screen[lidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.OnOff: return screen[lidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.ProgressBar: return screen[lidx].progressbar.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Slider: return screen[lidx].slider.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.JoystickButton: return screen[lidx].joystickbutton.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.SoundCtrl: return screen[lidx].soundctrl.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.ViewBox: return screen[lidx].viewbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.TextBox: return screen[lidx].textbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.ListBox: return screen[lidx].listbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.ComboBox: return screen[lidx].combobox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.VideoCtrl: return screen[lidx].videoctrl.Where(p => p != null && p.Index == idx).FirstOrDefault();

                // Screens are found by searching every entry for a matching Index, unlike levels,
                // which are read by position.
                case ResourceType.Screen: return screen.Where(p => p != null && p.Index == idx).FirstOrDefault();

                // Level children are searched the same way inside level[lidx], skipping null
                // slots.
                case ResourceType.SoundBox: return level[lidx].soundbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Area: return level[lidx].area.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Spline: return level[lidx].spline.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.ParticleSystem: return level[lidx].particlesystem.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Billboard: return level[lidx].billboard.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Elf: return level[lidx].elf.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.Camera: return level[lidx].camera.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.StaticMesh: return level[lidx].mesh.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.AnimateMesh: return level[lidx].amesh.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.Light: return level[lidx].light.Where(p => p != null && p.Index == idx).FirstOrDefault(); 
                case ResourceType.Fog: break;
                case ResourceType.Aura: return level[lidx].aura.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Firefly: break;
                case ResourceType.Group: return level[lidx].group.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Terrain: break;

                // Levels, actions and shaders are read by position, matching how SetAsset stored
                // them.
                case ResourceType.Level: return level[idx];
                case ResourceType.Action: return action[idx];
                case ResourceType.Shader: return shader[idx];

                case ResourceType.Animator: return level[lidx].animate.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Controller: return level[lidx].controller.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Timer: return level[lidx].timer.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.WheeledVehicle: return level[lidx].wheeledvehicle.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.SkyBox: return level[lidx].skybox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.SkyDome: return level[lidx].skydome.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Line: return level[lidx].line.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Water: return level[lidx].water.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.Human: return level[lidx].human.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ResourceType.PostProcess: return level[lidx].postprocess.Where(p => p != null && p.Index == idx).FirstOrDefault();
            }
            // Reached for the kinds with no storage and for any kind without a case.
            return null;
        }
    }
}

/*
 * Opens the editor panel for a single game resource chosen by kind and index, and records a list
 * of assets for a later copy. DisplayObject finds the object in the Resources collection that
 * holds that kind of resource. Some kinds sit in one shared collection. Some belong to a
 * particular screen, and some to a particular level. The object found is passed to
 * App.MainWin.ShowPanel along with its ResourceType. CopyAssets keeps a caller's asset list in
 * AssetCopyList unless that list is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeTor.Model;
using Microsoft.Win32;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// Takes three arguments. idx is matched against each object's Index property, not its
        /// position, so idx 5 finds the element whose Index is 5 wherever it sits. lidx is a
        /// position in the screen or level collection and is read only by the per-screen and
        /// per-level cases. The default of -1 therefore suits only the cases that never read lidx.
        /// </summary>
        public void DisplayObject(ResourceType type, int idx, int lidx = -1)
        {
            // Each case uses the same lookup: skip null entries, take the first element whose
            // Index equals idx, and show it. If nothing matches, FirstOrDefault yields null and
            // that null is what ShowPanel receives. A ResourceType with no case here falls through
            // the switch, so no panel is shown.
            switch (type)
            {
                // Fonts, languages, materials, game strings, textures, sound and video files,
                // variables, lists and game files belong to the project as a whole. They are
                // searched in their own collections, and lidx is ignored for them.
                case ResourceType.Font:
                    App.MainWin.ShowPanel(EditorPanel.Properties, font.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Font);
                    break;
                case ResourceType.Language:
                    App.MainWin.ShowPanel(EditorPanel.Properties, language.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Language);
                    break;
                case ResourceType.Material:
                    App.MainWin.ShowPanel(EditorPanel.Properties, material.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Material);
                    break;
                case ResourceType.GameString:
                    App.MainWin.ShowPanel(EditorPanel.Properties, gstring.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.GameString);
                    break;
                case ResourceType.Texture:
                    App.MainWin.ShowPanel(EditorPanel.Properties, texture.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Texture);
                    break;
                case ResourceType.SoundFile:
                    App.MainWin.ShowPanel(EditorPanel.Properties, soundfile.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.SoundFile);
                    break;
                case ResourceType.VideoFile:
                    App.MainWin.ShowPanel(EditorPanel.Properties, videofile.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.VideoFile);
                    break;
                case ResourceType.Variable:
                    App.MainWin.ShowPanel(EditorPanel.Properties, variable.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Variable);
                    break;
                case ResourceType.List:
                    App.MainWin.ShowPanel(EditorPanel.Properties, glist.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.List);
                    break;
                case ResourceType.GameFile:
                    App.MainWin.ShowPanel(EditorPanel.Properties, gfile.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.GameFile);
                    break;
                // From Keyboard through VideoCtrl, every case reads screen[lidx] by position
                // before the search. For example, lidx 2 with idx 7 looks in the third screen's
                // collection for the element whose Index is 7. lidx must be a valid position in
                // screen and that slot must hold an object. Otherwise the member access fails
                // before any panel opens.
                case ResourceType.Keyboard:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].keyboard.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Keyboard);
                    break;
                case ResourceType.Mouse:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].mouse.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Mouse);
                    break;
                case ResourceType.Timer2D:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].timer2d.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Timer2D);
                    break;
                case ResourceType.Animate2D:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].animate2d.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Animate2D);
                    break;
                case ResourceType.Text:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].text.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Text);
                    break;
                case ResourceType.Image:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].image.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Image);
                    break;
                case ResourceType.ProgressBar:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].progressbar.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.ProgressBar);
                    break;
                case ResourceType.Slider:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].slider.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Slider);
                    break;
                case ResourceType.JoystickButton:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].joystickbutton.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.JoystickButton);
                    break;
                case ResourceType.SoundCtrl:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].soundctrl.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.SoundCtrl);
                    break;
                case ResourceType.Button:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Button);
                    break;
                case ResourceType.ViewBox:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].viewbox.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.ViewBox);
                    break;
                case ResourceType.TextBox:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].textbox.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.TextBox);
                    break;
                case ResourceType.ListBox:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].listbox.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.ListBox);
                    break;
                case ResourceType.ComboBox:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].combobox.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.ComboBox);
                    break;
                case ResourceType.VideoCtrl:
                    App.MainWin.ShowPanel(EditorPanel.Properties, screen[lidx].videoctrl.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.VideoCtrl);
                    break;
                // A screen is found by its Index in the screen collection itself, so here lidx
                // plays no part.
                case ResourceType.Screen:
                    ScreenGame s = screen.Where(p => p != null && p.Index == idx).FirstOrDefault();
                    // The Scene panel is shown first and then the Properties panel, both for the
                    // same object. This way the screen appears in the scene view and its settings
                    // are open at the same time. If no screen matched, both calls receive null.
                    App.MainWin.ShowPanel(EditorPanel.Scene, s, ResourceType.Screen);
                    App.MainWin.ShowPanel(EditorPanel.Properties, s, ResourceType.Screen);
                    break;
                // From here the cases read level[lidx] by position, apart from Shader, Action and
                // Level below. The rule is the same as for screens: lidx must be a valid position
                // in level with an object in that slot.
                case ResourceType.SoundBox:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].soundbox.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.SoundBox);
                    break;
                case ResourceType.ParticleSystem:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].particlesystem.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.ParticleSystem);
                    break;
                case ResourceType.Billboard:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].billboard.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Billboard);
                    break;
                case ResourceType.Elf:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].elf.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Elf);
                    break;
                case ResourceType.Camera:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].camera.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Camera);
                    break;
                case ResourceType.StaticMesh:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].mesh.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.StaticMesh);
                    break;
                case ResourceType.AnimateMesh:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].amesh.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.AnimateMesh);
                    break;
                // Shaders are searched in the shared shader collection and opened in the
                // CodeEditor panel instead of Properties, so shader source is edited there.
                case ResourceType.Shader:
                    App.MainWin.ShowPanel(EditorPanel.CodeEditor, shader.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Shader);
                    break;
                // Actions come from the shared action collection and go to the ActionEditor panel
                // rather than the property grid.
                case ResourceType.Action:
                    App.MainWin.ShowPanel(EditorPanel.ActionEditor, action.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Action);
                    break;
                // As with screens, the level is chosen by its Index in the level collection,
                // without using lidx.
                case ResourceType.Level:
                    Level lvl = level.Where(p => p != null && p.Index == idx).FirstOrDefault();
                    // The Scene panel is shown before the Properties panel, both for the same
                    // level object, which may be null if no level has that Index.
                    App.MainWin.ShowPanel(EditorPanel.Scene, lvl, ResourceType.Level);
                    App.MainWin.ShowPanel(EditorPanel.Properties, lvl, ResourceType.Level);
                    break;
                // Animators, controllers, timers, lights, areas, splines, auras, wheeled vehicles,
                // sky boxes and domes, lines, groups, water, humans and post-process entries are
                // per-level. Each is searched only in the collection of the level at position
                // lidx.
                case ResourceType.Animator:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].animate.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Animator);
                    break;
                case ResourceType.Controller:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].controller.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Controller);
                    break;
                case ResourceType.Timer:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].timer.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Timer);
                    break;
                case ResourceType.Light:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].light.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Light);
                    break;
                case ResourceType.Area:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].area.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Area);
                    break;
                case ResourceType.Spline:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].spline.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Spline);
                    break;
                case ResourceType.Aura:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].aura.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Aura);
                    break;
                case ResourceType.WheeledVehicle:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].wheeledvehicle.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.WheeledVehicle);
                    break;
                case ResourceType.SkyBox:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].skybox.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.SkyBox);
                    break;
                case ResourceType.SkyDome:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].skydome.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.SkyDome);
                    break;
                case ResourceType.Line:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].line.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Line);
                    break;
                case ResourceType.Group:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].group.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Group);
                    break;
                case ResourceType.Water:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].water.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Water);
                    break;
                case ResourceType.Human:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].human.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.Human);
                    break;
                // Post-process settings are the last per-level kind handled. Any ResourceType
                // value not matched above leaves the panels as they are.
                case ResourceType.PostProcess:
                    App.MainWin.ShowPanel(EditorPanel.Properties, level[lidx].postprocess.Where(p => p != null && p.Index == idx).FirstOrDefault(), ResourceType.PostProcess);
                    break;
            }
        }
        /// <summary>
        /// Records a set of assets in AssetCopyList for later use. Nothing is copied when this
        /// method runs.
        /// </summary>
        public void CopyAssets(List<Asset> assets)
        {
            // A null or empty list is ignored, so whatever AssetCopyList held before is kept. For
            // example, passing an empty list after a list of three assets leaves those three in
            // place.
            if (assets != null && assets.Count > 0)
                AssetCopyList = assets;
        }
    }
}

/*
 * Finds one asset by its name within a single resource category, using the ResourceType argument
 * to choose which collection to search. Fonts, languages, materials, textures, sounds, videos,
 * variables, lists, game files, screens, levels, actions and shaders are held in collections on
 * Resources itself and are searched directly. Screen controls such as keyboards, timers, text,
 * images, sliders and boxes are held in each screen's own collections. Scene objects such as
 * meshes, lights, cameras, splines, water and humans are held in each level's collections. For
 * these nested kinds the method walks the screens or levels in order and returns the first match,
 * so it only reads the collections and never changes them.
 */
using ZalmeTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
    
        /// <summary>
        /// Returns the matching asset typed as Asset, or null when nothing matches. Every
        /// collection it touches must therefore hold types that convert to Asset. The match test is
        /// the same in every branch: null entries are skipped and the name is compared with the
        /// string == operator. That comparison is ordinal and case-sensitive, so "Hero" does not
        /// match "hero". A null name matches an entry whose Name is also null. Callers get a base
        /// Asset back and must cast it to the concrete type they expect.
        /// </summary>
        public Asset GetAssetByName(ResourceType type, string name)
        {
            // Each case either returns straight from a Resources-level collection or scans nested
            // collections and then breaks. A break leads to the shared null return at the end. The
            // enum member and the field name do not always match, so check the field each case
            // reads before adding or renaming a category.
            switch (type)
            {
                case ResourceType.Font:
                    // FirstOrDefault stops at the first entry that passes the predicate, so
                    // duplicate names resolve to the earliest one in the collection. For example,
                    // with fonts [null, "Arial", "Arial"] and the name "Arial", the null is
                    // skipped and the second element is returned. The third element is never
                    // looked at. An empty collection yields null.
                    return font.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Language:
                    return language.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Material:
                    return material.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.GameString:
                    // The GameString category is stored in the gstring field, not in a field named
                    // after the enum member.
                    return gstring.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Texture:
                    return texture.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.SoundFile:
                    return soundfile.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.VideoFile:
                    return videofile.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Variable:
                    return variable.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.List:
                    // The List category reads glist and the GameFile category below reads gfile,
                    // so these names differ from their enum members as well.
                    return glist.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.GameFile:
                    return gfile.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Keyboard:
                    // Keyboards exist per screen, so each screen's keyboard collection is searched
                    // in the order the screens appear. The screen collection itself is enumerated
                    // directly, so it must not be null when this case runs; only its elements are
                    // null-checked.
                    foreach (var scn in screen)
                    {
                        // Screen slots may hold null, so they are skipped here instead of being
                        // dereferenced. This lets a partly filled screen collection still be
                        // searched.
                        if (scn != null)
                        {
                            // The search inside one screen uses the same null-skipping, first-wins
                            // predicate as the top-level cases.
                            var tmp = scn.keyboard.FirstOrDefault(p => p != null && p.Name == name);
                            // Returning on the first hit means later screens are never scanned. If
                            // screens A and B each hold a keyboard named "k", the one in A is
                            // returned because A comes first. Keeping this early return is what
                            // gives screen order priority.
                            if (tmp != null) return tmp;
                        }
                    }
                    // Reaching this break means no screen held a matching keyboard. Control then
                    // moves to the final return, which yields null.
                    break;
                case ResourceType.Mouse:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            // Mouse lookups follow the same screen walk as keyboards: screens are
                            // taken in order, null screens are skipped, and the first match wins.
                            var tmp = scn.mouse.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Accelerometer:
                    break;
                case ResourceType.Joystick:
                    break;
                case ResourceType.Timer2D:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            // The Timer2D category reads the screen's timer2d collection. It is
                            // separate from the level-based Timer category further down, so one
                            // name can exist in both without conflict.
                            var tmp = scn.timer2d.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Animate2D:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.animate2d.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Text:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.text.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Image:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.image.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Button:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            // The Button category reads each screen's gbutton collection.
                            var tmp = scn.gbutton.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Link:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.gbutton.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.CheckBox:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.gbutton.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.OnOff:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.gbutton.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.ProgressBar:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            // Progress bars, sliders and the other screen controls that follow
                            // repeat the same per-screen walk, each against its own collection.
                            var tmp = scn.progressbar.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Slider:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.slider.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.JoystickButton:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.joystickbutton.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.SoundCtrl:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.soundctrl.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.ViewBox:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.viewbox.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.TextBox:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.textbox.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.ListBox:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.listbox.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.ComboBox:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.combobox.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.VideoCtrl:
                    foreach (var scn in screen)
                    {
                        if (scn != null)
                        {
                            var tmp = scn.videoctrl.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Screen:
                    // Screens are themselves assets, so a screen is found directly in the screen
                    // collection. Its name is not looked for inside any other screen.
                    return screen.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.SoundBox:
                    // Sound boxes and the categories after them belong to levels. They are
                    // searched level by level in collection order, following the same rules used
                    // for screens: null levels are skipped and the first match returns at once.
                    // The level collection must exist before any of these cases run.
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // The match inside one level again takes the first non-null entry with
                            // an equal name, so within a level the earlier entry wins.
                            var tmp = lvl.soundbox.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Area:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // If several levels hold an area with the same name, the area from the
                            // earliest level is returned.
                            var tmp = lvl.area.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Spline:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.spline.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.ParticleSystem:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.particlesystem.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Billboard:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.billboard.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Elf:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // The Elf category reads each level's elf collection using the same
                            // first-match rule.
                            var tmp = lvl.elf.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Camera:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.camera.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.StaticMesh:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // StaticMesh reads the level's mesh collection, so the enum member and
                            // the field name differ here.
                            var tmp = lvl.mesh.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.AnimateMesh:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // AnimateMesh reads amesh, which is a separate collection from mesh,
                            // so static and animated meshes with the same name do not shadow each
                            // other.
                            var tmp = lvl.amesh.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Light:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.light.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Fog:
                    break;
                case ResourceType.Aura:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // The Aura category walks levels and reads each level's aura
                            // collection.
                            var tmp = lvl.aura.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Firefly:
                    break;
                case ResourceType.Group:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // Groups are looked up per level like other scene objects. A group
                            // found here comes from the first level that holds that name.
                            var tmp = lvl.group.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Terrain:
                    break;
                case ResourceType.Level:
                    // Levels, actions and shaders are top-level collections, so they are matched
                    // directly without any nested walk.
                    return level.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Action:
                    return action.FirstOrDefault(p => p != null && p.Name == name);
                case ResourceType.Shader:
                    return shader.FirstOrDefault(p => p != null && p.Name == name);
               case ResourceType.Animator:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // The Animator category reads each level's animate collection.
                            var tmp = lvl.animate.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Controller:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.controller.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Timer:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // The level-based Timer category reads each level's timer collection.
                            // It is distinct from the screen-based Timer2D lookup above.
                            var tmp = lvl.timer.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.WheeledVehicle:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.wheeledvehicle.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.SkyBox:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // SkyBox and SkyDome have their own collections per level, skybox and
                            // skydome. A name is matched only against the kind that was requested.
                            var tmp = lvl.skybox.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.SkyDome:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.skydome.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Line:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.line.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Water:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            var tmp = lvl.water.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.Human:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // Humans are searched per level, and the first level holding the name
                            // supplies the result.
                            var tmp = lvl.human.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
                case ResourceType.PostProcess:
                    foreach (var lvl in level)
                    {
                        if (lvl != null)
                        {
                            // Post-process entries are the last level-owned kind handled. A match
                            // in an earlier level hides any entry with the same name in a later
                            // level.
                            var tmp = lvl.postprocess.FirstOrDefault(p => p != null && p.Name == name);
                            if (tmp != null) return tmp;
                        }
                    }
                    break;
            }
            // Every case that does not return a match ends here. This covers a nested search that
            // found nothing and an enum value with no case above it. Callers must treat null as
            // "not found" rather than as an error.
            return null;
        }


    }


}

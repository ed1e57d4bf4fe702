/*
 * Clears entries from the resource tables of the partial Resources class for each asset in a list,
 * choosing the table by the asset's type. For each handled type it first calls the matching
 * Delete..._CA3D method on MainWindow.EVNEBEX when remove is true, then sets the local slot to
 * null. Top-level kinds such as fonts, textures, actions, screens and levels are addressed by
 * Index alone. Screen-owned widgets are reached through screen[SceneIndex] and level-owned objects
 * through level[SceneIndex]. Slots are set to null rather than removed, so the indices of all
 * other entries stay where they were.
 */
using ZalmeTor.Model;
using System.Collections.Generic;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// When remove is false, only the local tables are cleared and no EVNEBEX call is made.
        /// Each Index must lie within its table, and each SceneIndex must lie within screen or
        /// level. The screen or level entry it names must also be non-null, or the element access
        /// throws. An empty list does nothing. A duplicate asset triggers the EVNEBEX call again
        /// with the same indices and nulls the same slot twice. If an exception escapes partway
        /// through, assets earlier in the list have already been cleared and later ones have not.
        /// </summary>
        public void DeleteAssets(List<Asset> assets, bool remove = true)
        {
            // Assets are handled strictly in list order, so child objects must come before their
            // container. For example, the list [Level Index 2, Light Index 0 SceneIndex 2] first
            // sets level[2] to null. The next step then evaluates level[2].light and throws a
            // NullReferenceException.
            foreach (var asset in assets)
            {
                // There is no default branch, so an asset whose type matches none of these cases
                // is skipped without any call or change.
                switch (asset.AssetType)
                {
                    case ResourceType.Font:
                        // The EVNEBEX call runs before the local slot is nulled. If that call
                        // throws, font[asset.Index] keeps its value and the loop stops.
                        if (remove) MainWindow.EVNEBEX.DeleteFont_CA3D(asset.Index);
                        font[asset.Index] = null;
                        break;
                    case ResourceType.Language:
                        if (remove) MainWindow.EVNEBEX.DeleteLanguage_CA3D(asset.Index);
                        language[asset.Index] = null;
                        break;
                    case ResourceType.Material:
                        if (remove) MainWindow.EVNEBEX.DeleteMaterial_CA3D(asset.Index);
                        material[asset.Index] = null;
                        break;
                    case ResourceType.GameString:
                        if (remove) MainWindow.EVNEBEX.DeleteGameString_CA3D(asset.Index);
                        gstring[asset.Index] = null;
                        break;
                    case ResourceType.Texture:
                        if (remove) MainWindow.EVNEBEX.DeleteTexture_CA3D(asset.Index);
                        texture[asset.Index] = null;
                        break;
                    case ResourceType.SoundFile:
                        if (remove) MainWindow.EVNEBEX.DeleteSoundFile_CA3D(asset.Index);
                        soundfile[asset.Index] = null;
                        break;
                    case ResourceType.VideoFile:
                        if (remove) MainWindow.EVNEBEX.DeleteVideoFile_CA3D(asset.Index);
                        videofile[asset.Index] = null;
                        break;
                    case ResourceType.Variable:
                        if (remove) MainWindow.EVNEBEX.DeleteVariable_CA3D(asset.Index);
                        variable[asset.Index] = null;
                        break;
                    case ResourceType.List:
                        if (remove) MainWindow.EVNEBEX.DeleteList_CA3D(asset.Index);
                        glist[asset.Index] = null;
                        break;
                    // GameFile pairs the DeleteGFile_CA3D call with the gfile table, whose names
                    // differ from the enum member.
                    case ResourceType.GameFile:
                        if (remove) MainWindow.EVNEBEX.DeleteGFile_CA3D(asset.Index);
                        gfile[asset.Index] = null;
                        break;
                    case ResourceType.Keyboard:
                        // Scene-owned kinds pass both indices to the EVNEBEX call and use
                        // SceneIndex to pick the screen and Index to pick the slot. For example,
                        // Index 3 with SceneIndex 1 nulls screen[1].keyboard[3].
                        if (remove) MainWindow.EVNEBEX.DeleteKeyboard_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].keyboard[asset.Index] = null;
                        break;
                    case ResourceType.Timer2D:
                        if (remove) MainWindow.EVNEBEX.DeleteTimer2D_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].timer2d[asset.Index] = null;
                        break;
                    case ResourceType.Animate2D:
                        if (remove) MainWindow.EVNEBEX.DeleteAnimate2D_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].animate2d[asset.Index] = null;
                        break;
                    case ResourceType.Mouse:
                        if (remove) MainWindow.EVNEBEX.DeleteMouse_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].mouse[asset.Index] = null;
                        break;
                    // Accelerometer and Joystick are matched but make no EVNEBEX call and clear no
                    // slot, so they stay untouched even when listed.
                    case ResourceType.Accelerometer:
                        break;
                    case ResourceType.Joystick:
                        break;
                    case ResourceType.Text:
                        if (remove) MainWindow.EVNEBEX.DeleteText_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].text[asset.Index] = null;
                        break;
                    case ResourceType.Image:
                        if (remove) MainWindow.EVNEBEX.DeleteImage_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].image[asset.Index] = null;
                        break;
                    // These four button-like types share one table and one delete call. Index is a
                    // position in gbutton whatever the subtype, so a CheckBox with Index 5 clears
                    // the same slot as a Button with Index 5 in the same screen.
                    case ResourceType.Button:
                    case ResourceType.CheckBox:
                    case ResourceType.OnOff:
                    case ResourceType.Link:
                        if (remove) MainWindow.EVNEBEX.DeleteButton_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].gbutton[asset.Index] = null;
                        break;
                    case ResourceType.ProgressBar:
                        if (remove) MainWindow.EVNEBEX.DeleteProgressBar_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].progressbar[asset.Index] = null;
                        break;
                    case ResourceType.Slider:
                        if (remove) MainWindow.EVNEBEX.DeleteSlider_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].slider[asset.Index] = null;
                        break;
                    case ResourceType.JoystickButton:
                        if (remove) MainWindow.EVNEBEX.DeleteJoystickButton_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].joystickbutton[asset.Index] = null;
                        break;
                    case ResourceType.SoundCtrl:
                        if (remove) MainWindow.EVNEBEX.DeleteSoundCtrl_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].soundctrl[asset.Index] = null;
                        break;
                    case ResourceType.TextBox:
                        if (remove) MainWindow.EVNEBEX.DeleteTextBox_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].textbox[asset.Index] = null;
                        break;
                    case ResourceType.ListBox:
                        if (remove) MainWindow.EVNEBEX.DeleteListBox_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].listbox[asset.Index] = null;
                        break;
                    case ResourceType.ComboBox:
                        if (remove) MainWindow.EVNEBEX.DeleteComboBox_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].combobox[asset.Index] = null;
                        break;
                    case ResourceType.VideoCtrl:
                        if (remove) MainWindow.EVNEBEX.DeleteVideoCtrl_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].videoctrl[asset.Index] = null;
                        break;
                    case ResourceType.ViewBox:
                        if (remove) MainWindow.EVNEBEX.DeleteViewBox_CA3D(asset.Index, asset.SceneIndex);
                        screen[asset.SceneIndex].viewbox[asset.Index] = null;
                        break;
                    // Screen uses Index, not SceneIndex, because the asset is the screen itself.
                    // Nulling it leaves its widgets unreachable through screen[Index], so any
                    // widget asset for that screen must come earlier in the list.
                    case ResourceType.Screen:
                        if (remove) MainWindow.EVNEBEX.DeleteScreen_CA3D(asset.Index);
                        screen[asset.Index] = null;
                        break;
                    // From here on, scene-owned objects live under level[SceneIndex], so the
                    // SceneIndex field selects a level in these cases rather than a screen.
                    case ResourceType.SoundBox:
                        if (remove) MainWindow.EVNEBEX.DeleteSoundBox_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].soundbox[asset.Index] = null;
                        break;
                    case ResourceType.Area:
                        if (remove) MainWindow.EVNEBEX.DeleteArea_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].area[asset.Index] = null;
                        break;
                    case ResourceType.Spline:
                        if (remove) MainWindow.EVNEBEX.DeleteSpline_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].spline[asset.Index] = null;
                        break;
                    case ResourceType.ParticleSystem:
                        if (remove) MainWindow.EVNEBEX.DeleteParticleSystem_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].particlesystem[asset.Index] = null;
                        break;
                    case ResourceType.Billboard:
                        if (remove) MainWindow.EVNEBEX.DeleteBillboard_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].billboard[asset.Index] = null;
                        break;
                    case ResourceType.Elf:
                        if (remove) MainWindow.EVNEBEX.DeleteElf_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].elf[asset.Index] = null;
                        break;
                    case ResourceType.Camera:
                        if (remove) MainWindow.EVNEBEX.DeleteCamera_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].camera[asset.Index] = null;
                        break;
                    // StaticMesh maps to DeleteMesh_CA3D and the mesh table, while AnimateMesh
                    // below uses the amesh table.
                    case ResourceType.StaticMesh:
                        if (remove) MainWindow.EVNEBEX.DeleteMesh_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].mesh[asset.Index] = null;
                        break;
                    case ResourceType.AnimateMesh:
                        if (remove) MainWindow.EVNEBEX.DeleteAnimateMesh_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].amesh[asset.Index] = null;
                        break;
                    case ResourceType.Light:
                        if (remove) MainWindow.EVNEBEX.DeleteLight_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].light[asset.Index] = null;
                        break;
                    // Fog is matched without any action, like Firefly and Terrain below, so
                    // listing such an asset leaves every table unchanged.
                    case ResourceType.Fog:
                        break;
                    case ResourceType.Aura:
                        if (remove) MainWindow.EVNEBEX.DeleteAura_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].aura[asset.Index] = null;
                        break;
                    case ResourceType.Firefly:
                        break;
                    case ResourceType.Group:
                        if (remove) MainWindow.EVNEBEX.DeleteGroup_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].group[asset.Index] = null;
                        break;
                    case ResourceType.Terrain:
                        break;
                    // Level mirrors the Screen case: Index picks the level itself, and every
                    // level-owned asset for it has to appear earlier in the list.
                    case ResourceType.Level:
                        if (remove) MainWindow.EVNEBEX.DeleteLevel_CA3D(asset.Index);
                        level[asset.Index] = null;
                        break;
                    // Action and Shader are top-level tables addressed by Index alone, and their
                    // EVNEBEX calls take no scene argument.
                    case ResourceType.Action:
                        if (remove) MainWindow.EVNEBEX.DeleteAction_CA3D(asset.Index);
                        action[asset.Index] = null;
                        break;
                    case ResourceType.Shader:
                        if (remove) MainWindow.EVNEBEX.DeleteShader_CA3D(asset.Index);
                        shader[asset.Index] = null;
                        break;
                    // Animator pairs DeleteAnimate_CA3D with the animate table of the level named
                    // by SceneIndex.
                    case ResourceType.Animator:
                        if (remove) MainWindow.EVNEBEX.DeleteAnimate_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].animate[asset.Index] = null;
                        break;
                    case ResourceType.Controller:
                        if (remove) MainWindow.EVNEBEX.DeleteController_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].controller[asset.Index] = null;
                        break;
                    case ResourceType.Timer:
                        if (remove) MainWindow.EVNEBEX.DeleteTimer_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].timer[asset.Index] = null;
                        break;
                    case ResourceType.WheeledVehicle:
                        if (remove) MainWindow.EVNEBEX.DeleteWheeledVehicle_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].wheeledvehicle[asset.Index] = null;
                        break;
                    case ResourceType.SkyBox:
                        if (remove) MainWindow.EVNEBEX.DeleteSkyBox_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].skybox[asset.Index] = null;
                        break;
                    case ResourceType.SkyDome:
                        if (remove) MainWindow.EVNEBEX.DeleteSkyDome_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].skydome[asset.Index] = null;
                        break;
                    case ResourceType.Line:
                        if (remove) MainWindow.EVNEBEX.DeleteLine_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].line[asset.Index] = null;
                        break;
                    case ResourceType.Water:
                        if (remove) MainWindow.EVNEBEX.DeleteWater_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].water[asset.Index] = null;
                        break;
                    case ResourceType.Human:
                        if (remove) MainWindow.EVNEBEX.DeleteHuman_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].human[asset.Index] = null;
                        break;
                    // PostProcess follows the same level-owned pattern: the optional EVNEBEX call,
                    // then nulling level[SceneIndex].postprocess[Index].
                    case ResourceType.PostProcess:
                        if (remove) MainWindow.EVNEBEX.DeletePostProcess_CA3D(asset.Index, asset.SceneIndex);
                        level[asset.SceneIndex].postprocess[asset.Index] = null;
                        break;
                }
            }
        }
    }
}

/*
 * Keeps the editor's per-level object collections, giving each kind of placeable object three
 * entry points: a lookup by its Index, a snapshot list of the non-null entries, and an Add that
 * creates the object and appends it. Every Add raises a counter kept per kind on the partial
 * Resources class, builds a default name from the kind plus that counter padded to two digits, and
 * hands back the new object typed as Asset. Objects live in level[lidx] collections, except
 * sliders, which live in screen[sidx]. Static and animated meshes share one counter, and
 * post-process effects only have a lookup here.
 */
using ZalmeTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        #region Spline
        /// <summary>
        /// Returns a new list holding the non-null splines of level lidx; adding to or removing
        /// from it leaves the level's own collection unchanged, though the spline objects
        /// themselves are shared. Unlike the other kinds, splines have no lookup by Index in this
        /// file.
        /// </summary>
        public List<Spline> GetSplineList(int lidx) { return level[lidx].spline.Where(p => p != null).ToList(); }
        /// <summary>
        /// Creates a spline at (x, y, z) in level lidx with the caller's idx as its Index; idx is
        /// not checked against existing splines, so two splines can end up with the same Index.
        /// </summary>
        public Asset AddSpline(int idx, int lidx, float x, float y, float z)
        {
            // The counter is raised before the name is built, so the number in the name is the new
            // value: a counter at 4 becomes 5 and yields "Spline05".
            IndexSpline++;
            // "D2" pads to at least two digits, so 7 gives "07" while 123 stays "123".
            string name = "Spline" + IndexSpline.ToString("D2");
            var return_value = new Model.Spline(idx, lidx, name, x, y, z);
            level[lidx].spline.Add(return_value);
            return return_value;
        }
        #endregion
        #region SoundBox
        /// <summary>
        /// Skips null slots and returns the first sound box whose Index equals idx, in list order;
        /// if several share that Index the earliest one in the list wins, and if none match the
        /// result is null.
        /// </summary>
        public SoundBox GetSoundBox(int idx, int lidx) { return level[lidx].soundbox.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        /// <summary>
        /// Same snapshot pattern as the spline list: nulls filtered out, a fresh list returned.
        /// </summary>
        public List<SoundBox> GetSoundBoxList(int lidx) { return level[lidx].soundbox.Where(p => p != null).ToList(); }
        public Asset AddSoundBox(int idx, int lidx, float x, float y, float z)
        {
            // The counter belongs to the Resources instance rather than to a level, so numbering
            // carries on across levels instead of restarting for each lidx.
            IndexSoundBox++;
            string name = "SoundBox" + IndexSoundBox.ToString("D2");
            var return_value = new Model.SoundBox(idx, lidx, name, x, y, z);
            level[lidx].soundbox.Add(return_value);
            return return_value;
        }
        #endregion
        #region ParticleSystem
        public ParticleSystem GetParticleSystem(int idx, int lidx) { return level[lidx].particlesystem.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<ParticleSystem> GetParticleSystemList(int lidx) { return level[lidx].particlesystem.Where(p => p != null).ToList(); }
        public Asset AddParticleSystem(int idx, int lidx, float x, float y, float z)
        {
            // Each kind has its own counter, so particle system numbers advance independently of
            // splines, sound boxes and the rest.
            IndexParticleSystem++;
            string name = "ParticleSystem" + IndexParticleSystem.ToString("D2");
            var return_value = new Model.ParticleSystem(idx, lidx, name, x, y, z);
            level[lidx].particlesystem.Add(return_value);
            return return_value;
        }
        #endregion
        #region Billboard
        /// <summary>
        /// Follows the same first-match-or-null rule as the other lookups.
        /// </summary>
        public Billboard GetBillboard(int idx, int lidx) { return level[lidx].billboard.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Billboard> GetBillboardList(int lidx) { return level[lidx].billboard.Where(p => p != null).ToList(); }
        public Asset AddBillboard(int idx, int lidx, float x, float y, float z)
        {
            IndexBillboard++;
            string name = "Billboard" + IndexBillboard.ToString("D2");
            // Billboards alone take an extra flag, true only when game.gobject.vmode is exactly 1;
            // the comparison is evaluated once, at the moment of this call.
            var return_value = new Model.Billboard(idx, lidx, name, x, y, z, game.gobject.vmode == 1);
            level[lidx].billboard.Add(return_value);
            return return_value;
        }
        #endregion
        #region Elf
        /// <summary>
        /// Elf lookups follow the same rule: first non-null entry with a matching Index, or null.
        /// </summary>
        public Elf GetElf(int idx, int lidx) { return level[lidx].elf.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Elf> GetElfList(int lidx) { return level[lidx].elf.Where(p => p != null).ToList(); }
        public Asset AddElf(int idx, int lidx, float x, float y, float z)
        {
            IndexElf++;
            string name = "Elf" + IndexElf.ToString("D2");
            var return_value = new Model.Elf(idx, lidx, name, x, y, z);
            level[lidx].elf.Add(return_value);
            return return_value;
        }
        #endregion
        #region Camera
        public Camera GetCamera(int idx, int lidx) { return level[lidx].camera.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Camera> GetCameraList(int lidx) { return level[lidx].camera.Where(p => p != null).ToList(); }
        public Asset AddCamera(int idx, int lidx, float x, float y, float z)
        {
            IndexCamera++;
            string name = "Camera" + IndexCamera.ToString("D2");
            var return_value = new Model.Camera(idx, lidx, name, x, y, z);
            level[lidx].camera.Add(return_value);
            return return_value;
        }
        #endregion
        #region Animate
        public Animate GetAnimate(int idx, int lidx) { return level[lidx].animate.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Animate> GetAnimateList(int lidx) { return level[lidx].animate.Where(p => p != null).ToList(); }
        public Asset AddAnimate(int idx, int lidx, float x, float y, float z)
        {
            IndexAnimate++;
            // The default name uses "Animator" rather than the region's kind name, so these
            // objects appear as Animator01, Animator02 and so on.
            string name = "Animator" + IndexAnimate.ToString("D2");
            var return_value = new Model.Animate(idx, lidx, name, x, y, z);
            level[lidx].animate.Add(return_value);
            return return_value;
        }
        #endregion
        #region Controller
        public Controller GetController(int idx, int lidx) { return level[lidx].controller.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Controller> GetControllerList(int lidx) { return level[lidx].controller.Where(p => p != null).ToList(); }
        public Asset AddController(int idx, int lidx, float x, float y, float z)
        {
            IndexController++;
            string name = "Controller" + IndexController.ToString("D2");
            var return_value = new Model.Controller(idx, lidx, name, x, y, z);
            level[lidx].controller.Add(return_value);
            return return_value;
        }
        #endregion
        #region Timer
        /// <summary>
        /// Timers are looked up and listed like every other level object, by Index within level
        /// lidx.
        /// </summary>
        public Timer GetTimer(int idx, int lidx) { return level[lidx].timer.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Timer> GetTimerList(int lidx) { return level[lidx].timer.Where(p => p != null).ToList(); }
        public Asset AddTimer(int idx, int lidx, float x, float y, float z)
        {
            IndexTimer++;
            string name = "Timer" + IndexTimer.ToString("D2");
            var return_value = new Model.Timer(idx, lidx, name, x, y, z);
            level[lidx].timer.Add(return_value);
            return return_value;
        }
        #endregion
        #region Light
        public Light GetLight(int idx, int lidx) { return level[lidx].light.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Light> GetLightList(int lidx) { return level[lidx].light.Where(p => p != null).ToList(); }
        public Asset AddLight(int idx, int lidx, float x, float y, float z)
        {
            IndexLight++;
            string name = "Light" + IndexLight.ToString("D2");
            var return_value = new Model.Light(idx, lidx, name, x, y, z);
            level[lidx].light.Add(return_value);
            return return_value;
        }
        #endregion
        #region Mesh
        public Mesh GetMesh(int idx, int lidx) { return level[lidx].mesh.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Mesh> GetMeshList(int lidx) { return level[lidx].mesh.Where(p => p != null).ToList(); }
        /// <summary>
        /// Static meshes take no position; the Mesh constructor receives only idx and lidx.
        /// </summary>
        public Asset AddMesh(int idx, int lidx)
        {
            IndexMesh++;
            var return_value = new Model.Mesh(idx, lidx);
            // A default name is set only when the constructor left Name null or empty, so a name
            // it supplied is kept; the counter is raised either way.
            if (string.IsNullOrEmpty(return_value.Name)) return_value.Name = "StaticMesh" + IndexMesh.ToString("D2");
            level[lidx].mesh.Add(return_value);
            return return_value;
        }
        #endregion
        #region AnimateMesh
        public AnimateMesh GetAnimateMesh(int idx, int lidx) { return level[lidx].amesh.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<AnimateMesh> GetAnimateMeshList(int lidx) { return level[lidx].amesh.Where(p => p != null).ToList(); }
        /// <summary>
        /// Animated meshes take no position and get no default name here; whatever Name the
        /// AnimateMesh constructor sets is what the object keeps.
        /// </summary>
        public Asset AddAnimateMesh(int idx, int lidx)
        {
            // This raises the same IndexMesh counter that AddMesh uses, so the two kinds share one
            // numbering: with the counter at 2, adding an animated mesh moves it to 3, and the
            // next static mesh is named "StaticMesh04".
            IndexMesh++;
            var return_value = new Model.AnimateMesh(idx, lidx);
            // Stored in the level's amesh collection, which is what GetAnimateMesh and
            // GetAnimateMeshList read.
            level[lidx].amesh.Add(return_value);
            return return_value;
        }
        #endregion
        #region Aura
        public Aura GetAura(int idx, int lidx) { return level[lidx].aura.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Aura> GetAuraList(int lidx) { return level[lidx].aura.Where(p => p != null).ToList(); }
        public Asset AddAura(int idx, int lidx, float x, float y, float z)
        {
            IndexAura++;
            string name = "Aura" + IndexAura.ToString("D2");
            var return_value = new Model.Aura(idx, lidx, name, x, y, z);
            level[lidx].aura.Add(return_value);
            return return_value;
        }
        #endregion
        #region WheeledVehicle
        public WheeledVehicle GetWheeledVehicle(int idx, int lidx) { return level[lidx].wheeledvehicle.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<WheeledVehicle> GetWheeledVehicleList(int lidx) { return level[lidx].wheeledvehicle.Where(p => p != null).ToList(); }
        public Asset AddWheeledVehicle(int idx, int lidx, float x, float y, float z)
        {
            IndexWheeledVehicle++;
            string name = "WheeledVehicle" + IndexWheeledVehicle.ToString("D2");
            var return_value = new Model.WheeledVehicle(idx, lidx, name, x, y, z);
            level[lidx].wheeledvehicle.Add(return_value);
            return return_value;
        }
        #endregion
        #region SkyBox
        public SkyBox GetSkyBox(int idx, int lidx) { return level[lidx].skybox.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<SkyBox> GetSkyBoxList(int lidx) { return level[lidx].skybox.Where(p => p != null).ToList(); }
        public Asset AddSkyBox(int idx, int lidx, float x, float y, float z)
        {
            IndexSkyBox++;
            string name = "SkyBox" + IndexSkyBox.ToString("D2");
            var return_value = new Model.SkyBox(idx, lidx, name, x, y, z);
            level[lidx].skybox.Add(return_value);
            return return_value;
        }
        #endregion
        #region SkyDome
        public SkyDome GetSkyDome(int idx, int lidx) { return level[lidx].skydome.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<SkyDome> GetSkyDomeList(int lidx) { return level[lidx].skydome.Where(p => p != null).ToList(); }
        /// <summary>
        /// Sky domes keep their own counter and collection apart from sky boxes, so names like
        /// SkyBox01 and SkyDome01 can exist side by side.
        /// </summary>
        public Asset AddSkyDome(int idx, int lidx, float x, float y, float z)
        {
            IndexSkyDome++;
            string name = "SkyDome" + IndexSkyDome.ToString("D2");
            var return_value = new Model.SkyDome(idx, lidx, name, x, y, z);
            level[lidx].skydome.Add(return_value);
            return return_value;
        }
        #endregion
        #region Line
        /// <summary>
        /// Lines are held as LineGame objects in the level's line collection and found by Index
        /// like the rest.
        /// </summary>
        public LineGame GetLine(int idx, int lidx) { return level[lidx].line.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<LineGame> GetLineList(int lidx) { return level[lidx].line.Where(p => p != null).ToList(); }
        public Asset AddLine(int idx, int lidx, float x, float y, float z)
        {
            IndexLine++;
            string name = "Line" + IndexLine.ToString("D2");
            var return_value = new Model.LineGame(idx, lidx, name, x, y, z);
            level[lidx].line.Add(return_value);
            return return_value;
        }
        #endregion
        #region Group
        public Group GetGroup(int idx, int lidx) { return level[lidx].group.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Group> GetGroupList(int lidx) { return level[lidx].group.Where(p => p != null).ToList(); }
        public Asset AddGroup(int idx, int lidx, float x, float y, float z)
        {
            IndexGroup++;
            string name = "Group" + IndexGroup.ToString("D2");
            var return_value = new Model.Group(idx, lidx, name, x, y, z);
            level[lidx].group.Add(return_value);
            return return_value;
        }
        #endregion
        #region Water
        public Water GetWater(int idx, int lidx) { return level[lidx].water.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Water> GetWaterList(int lidx) { return level[lidx].water.Where(p => p != null).ToList(); }
        public Asset AddWater(int idx, int lidx, float x, float y, float z)
        {
            IndexWater++;
            string name = "Water" + IndexWater.ToString("D2");
            var return_value = new Model.Water(idx, lidx, name, x, y, z);
            level[lidx].water.Add(return_value);
            return return_value;
        }
        #endregion
        #region Human
        public Human GetHuman(int idx, int lidx) { return level[lidx].human.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        public List<Human> GetHumanList(int lidx) { return level[lidx].human.Where(p => p != null).ToList(); }
        public Asset AddHuman(int idx, int lidx, float x, float y, float z)
        {
            IndexHuman++;
            string name = "Human" + IndexHuman.ToString("D2");
            var return_value = new Model.Human(idx, lidx, name, x, y, z);
            level[lidx].human.Add(return_value);
            return return_value;
        }
        #endregion
        #region Slider
        /// <summary>
        /// Sliders belong to a screen, chosen by sidx, rather than to a level; the lookup otherwise
        /// follows the same first-match-or-null rule.
        /// </summary>
        public Slider GetSlider(int idx, int sidx) => screen[sidx].slider.Where(p => p != null && p.Index == idx).FirstOrDefault();
        /// <summary>
        /// The null-conditional makes this return null, not an empty list, when the screen's slider
        /// collection is null.
        /// </summary>
        public List<Slider> GetSliderList(int sidx) => screen[sidx].slider?.Where(p => p != null).ToList();
        /// <summary>
        /// Parameter order differs from the level Add methods: position comes first, there is no z,
        /// and the screen index sidx takes the place of lidx.
        /// </summary>
        public Asset AddSlider(float x, float y, int idx, int sidx)
        {
            // Post-increment: return_value takes the counter's old value and the counter then
            // moves up by one.
            int return_value = IndexSlider++;
            // Any idx other than -1 and -3 becomes the Index directly; with -1 or -3 the counter
            // value taken on the previous line stands.
            if (idx != -1 && idx != -3) return_value = idx;
            // The name reads the counter after the increment, so it is one above a counter-derived
            // Index: a counter at 7 gives Index 7 and the name "Slider08".
            string name = "Slider" + IndexSlider.ToString("D2");
            // The constructor receives both the chosen Index and the caller's original idx, so the
            // original value, including -1 or -3, reaches the Slider as well.
            var o = new Model.Slider(return_value, name, x, y, idx, sidx);
            screen[sidx].slider.Add(o);
            return o;
        }
        #endregion
        #region PostProcess
        /// <summary>
        /// Post-process effects have only this lookup here; it returns the first entry in level
        /// lidx whose Index matches, or null when none does.
        /// </summary>
        public PostProcess GetPostProcess(int idx, int lidx) { return level[lidx].postprocess.Where(p => p != null && p.Index == idx).FirstOrDefault(); }
        #endregion
    }
}

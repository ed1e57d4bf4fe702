using System.Collections.Generic;
using System.Linq;
using ZalmeTor.Model;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// Texture flags, as TextureFlag and TextureFilter give them: flag1 is the wrap mode
        /// (TextureCtrl stores index + 1), flag2 the pixel format (index * 4 + 4) and filter the
        /// filter (index).
        /// </summary>
        private const int TEXTURE_MIPMAP = (int)TextureFlag.MIPMAP, TEXTURE_CLAMP = (int)TextureFlag.CLAMP,
            TEXTURE_16_BITS_5551 = (int)TextureFlag.BITS5551, TEXTURE_FILTER_2X = (int)TextureFilter.Filter2X;

        /// <summary>
        /// The folder of the bundled default media (font, control textures, click sound).
        /// </summary>
        public static string CurPath => App.CurrentDirectory + "Data\\";

        /// <summary>
        /// Like GetAllAssets, without the objects placed in levels (every level object is an
        /// ObjectGame); the levels themselves stay.
        /// </summary>
        public List<Asset> GetAllAssetsWithoutLevelItems()
        {
            return GetAllAssets().Where(p => !(p is ObjectGame)).ToList();
        }

        /// <summary>
        /// The visual controls of the screen at sidx.
        /// </summary>
        public List<Asset> GetAllScreenControls(int sidx)
        {
            return screen[sidx].GetChildList();
        }

        #region Material
        public int MaterialCount
        {
            get
            {
                return material.Count;
            }
        }

        public Material GetMaterial(int idx)
        {
            return material[idx];
        }

        public List<Material> GetMaterialList()
        {
            return material;
        }

        /// <summary>
        /// The material every project starts with; it cannot be deleted.
        /// </summary>
        public void AddDefaultMaterial()
        {
            material.Add(new Material(-1, "DefaultMaterial", false) { CanDelete = false });
            IndexMaterial = material.Count;
        }

        /// <summary>
        /// -1 and -3 create the material in the engine; any other idx is used as its index.
        /// </summary>
        public Asset AddMaterial(int idx)
        {
            IndexMaterial++;
            string name = "Material" + IndexMaterial.ToString("D2");
            Material a = new Material(idx, name, false);
            material.Add(a);
            return a;
        }
        #endregion

        #region PostProcess
        public List<PostProcess> GetPostProcessList(int lidx) { return level[lidx].postprocess.Where(p => p != null).ToList(); }
        public Asset AddPostProcess(int idx, int lidx, float x, float y, float z)
        {
            IndexPostProcess++;
            string name = "PostProcess" + IndexPostProcess.ToString("D2");
            var return_value = new Model.PostProcess(idx, lidx, name, x, y, z);
            level[lidx].postprocess.Add(return_value);
            return return_value;
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CA3DCLR;
using Xunit;

namespace ZalmeTor.Tests
{
    /// <summary>
    /// The engine stand-in as the wrapper (003) calls it. One class, so the tests that share the
    /// engine's static state never run at the same time.
    /// </summary>
    public class EngineTests
    {
        [Fact]
        public void TexelsSwappedByTheEditorLeaveTheTextureAsItWas()
        {
            Module1.Reset();
            int texture = Module1.AddTexture();
            Module1.FillTexture(texture, 1, 1, unchecked((int)0xFF102030));
            // Texture.UpdateFromWRP swaps red and blue in the array it is handed.
            byte[] texels = Module1.GetTextureTexels(texture);
            texels[0] = texels[2];
            Assert.Equal(new byte[] { 0x10, 0x20, 0x30, 0xFF }, Module1.GetTextureTexels(texture));
        }

        [Fact]
        public void AScreenHoldsAnInputOnceHoweverOftenItIsAdded()
        {
            Module1.Reset();
            int keyboard = Module1.AddKeyboard(0);
            // KeyboardGame.SetClass adds the keyboard again on every parse of the screen's XML.
            for (int i = 0; i < 3; i++) Module1.AddScreenKeyboard(0, keyboard);
            var screen = new CA3D_SCREEN();
            Module1.GetItem((int)IDLIST.I_CASCREEN, 0, -1, screen);
            Assert.Equal(1, screen.keycou);
            Assert.Equal(keyboard, Assert.Single(screen.keyboa));
        }

        [Fact]
        public void AControlsHiddenBaseFieldIsKeptApartFromTheFieldThatHidesIt()
        {
            Module1.Reset();
            var text = new CA3D_TEXT { effect = true };
            // ControlsCtrl's Effect combo writes the base CA3D_CONTROL field.
            ((CA3D_CONTROL)text).effect = false;
            int idx = Module1.UpdateItem((int)IDLIST.I_CATEXT, -1, 0, text);
            var back = new CA3D_TEXT();
            ((CA3D_CONTROL)back).effect = true;
            Module1.GetItem((int)IDLIST.I_CATEXT, idx, 0, back);
            Assert.Equal(new[] { true, false }, new[] { back.effect, ((CA3D_CONTROL)back).effect });
        }

        [Fact]
        public unsafe void AGltfFileImportsItsPictureMaterialAndAnimatedMeshAndKeepsAnAnimationsSpeed()
        {
            // One triangle, then the animation's two times (0 s and 2 s) and two positions.
            float[] data = { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 2, 0, 0, 0, 0, 1, 0 };
            string buffer = Convert.ToBase64String(data.SelectMany(BitConverter.GetBytes).ToArray());
            string picture;
            using (Bitmap bitmap = new Bitmap(2, 1))
            using (MemoryStream png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                picture = Convert.ToBase64String(png.ToArray());
            }
            string folder = Path.Combine(Path.GetTempPath(), "gltf_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "Sword.gltf", ("{'asset':{'version':'2.0'},'scene':0,'scenes':[{'nodes':[0]}],'nodes':[{'mesh':0}]," +
                "'meshes':[{'name':'Blade','primitives':[{'attributes':{'POSITION':0},'material':0}]}]," +
                "'materials':[{'pbrMetallicRoughness':{'baseColorTexture':{'index':0}}}]," +
                "'textures':[{'source':0}],'images':[{'uri':'data:image/png;base64," + picture + "'}]," +
                "'animations':[{'name':'Swing','channels':[{'sampler':0,'target':{'node':0,'path':'translation'}}],'samplers':[{'input':1,'output':2}]}," +
                "{'name':'Thrust','channels':[{'sampler':0,'target':{'node':0,'path':'translation'}}],'samplers':[{'input':1,'output':2}]}]," +
                "'accessors':[{'bufferView':0,'componentType':5126,'count':3,'type':'VEC3','min':[0,0,0],'max':[1,1,0]}," +
                "{'bufferView':1,'componentType':5126,'count':2,'type':'SCALAR','min':[0],'max':[2]},{'bufferView':2,'componentType':5126,'count':2,'type':'VEC3'}]," +
                "'bufferViews':[{'buffer':0,'byteLength':36},{'buffer':0,'byteOffset':36,'byteLength':8},{'buffer':0,'byteOffset':44,'byteLength':24}]," +
                "'buffers':[{'byteLength':68,'uri':'data:application/octet-stream;base64," + buffer + "'}]}").Replace('\'', '"'));

            // As CA3D.LevelLoadMesh_CA3D and the getters pass it on; CA3D itself is a WPF HwndHost,
            // which Mono cannot load.
            int level = Module1.AddLevel();
            int startMesh = 0, startAnim = 0, meshCount = -1, animCount = -1, startTex = 0, texCount = -1, startMat = 0, matCount = -1;
            Module1.LevelLoadMesh(level, Module1.StringToWChar("Sword.gltf"), Module1.StringToWChar(folder), ref startMesh, ref startAnim, ref meshCount, ref animCount, ref startTex, ref texCount, ref startMat, ref matCount);

            // A file with an animation is one animated mesh, named after the file.
            Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { meshCount, animCount, texCount, matCount });
            CA3D_ANIMATEMESH mesh = new CA3D_ANIMATEMESH();
            Module1.GetItem((int)IDLIST.I_CAANIMATEMESH, startAnim, level, mesh);
            Assert.Equal("Sword", mesh.nameom);
            int selected = -1;
            List<CA3D_ANIMATION> animations = new List<CA3D_ANIMATION>();
            Module1.GetAnimateMeshAnimationList(level, startAnim, animations, ref selected);
            Assert.Equal(("Swing", 1000, 2000.0f, 0), (animations[0].namean, animations[0].ticsec, animations[0].durati, selected));
            // The Speed box of the second animation, as AnimateMesh passes it on.
            Module1.SetAnimateMeshCurrentAnimation(level, startAnim, 1);
            Module1.SetAnimateMeshCurrentAnimationSpeed(level, startAnim, 500.0f, 1.0f);
            Module1.GetAnimateMeshAnimationList(level, startAnim, animations, ref selected);
            Assert.Equal(new[] { 1000, 500 }, animations.Select(a => a.ticsec));
            // The unnamed material and the embedded picture are named after the model, and the
            // picture is written beside it, so an Open finds the texture's file.
            CA3D_MATERIAL material = new CA3D_MATERIAL();
            Module1.GetItem((int)IDLIST.I_CAMATERIAL, startMat, -1, material);
            Assert.Equal(("Sword0", startTex), (material.namemt, material.tdiffu));
            CA3D_TEXTURE texture = new CA3D_TEXTURE();
            Module1.GetItem((int)IDLIST.I_CATEXTURE, startTex, -1, texture);
            Assert.Equal(("Sword0.png", folder, 2, 1), (texture.name, texture.path, texture.width, texture.height));
            Assert.True(File.Exists(texture.path + texture.name));
            Directory.Delete(folder, true);
        }
    }
}

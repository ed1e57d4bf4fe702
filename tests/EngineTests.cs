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
    }
}

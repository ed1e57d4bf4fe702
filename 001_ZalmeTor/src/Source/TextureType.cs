namespace ZalmeTor.Source
{
    /// <summary>
    /// Values of Texture.Type: 0 an image file, 1 a gradient, 2 a render target, which has no
    /// file.
    /// </summary>
    public static class TextureType
    {
        public const int Render = 2;
    }
}

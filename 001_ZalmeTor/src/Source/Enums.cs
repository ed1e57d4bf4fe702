namespace ZalmeTor.Source
{
    /// <summary>
    /// How a 2D control is blended over what is behind it; the value is the OpenGL blend factor
    /// the engine uses (Normal is GL_ONE_MINUS_SRC_ALPHA, 0x0303, the destination factor;
    /// SourceAlpha is GL_SRC_ALPHA, 0x0302, an image's source factor).
    /// </summary>
    public enum Blend
    {
        None = 0,
        Add = 1,
        SourceAlpha = 0x0302,
        Normal = 0x0303
    }

    /// <summary>
    /// Keys of the game's keyboard input, by Windows virtual-key code (the code the launcher
    /// receives).
    /// </summary>
    public enum KeyName
    {
        UNKNOWN = 0,
        BACKSPACE = 0x08, TAB = 0x09, ENTER = 0x0D, SHIFT = 0x10, CONTROL = 0x11, ALT = 0x12, PAUSE = 0x13,
        CAPSLOCK = 0x14, ESCAPE = 0x1B, SPACE = 0x20, PAGEUP = 0x21, PAGEDOWN = 0x22, END = 0x23, HOME = 0x24,
        LEFT = 0x25, UP = 0x26, RIGHT = 0x27, DOWN = 0x28, INSERT = 0x2D, DELETE = 0x2E,
        KEY0 = 0x30, KEY1, KEY2, KEY3, KEY4, KEY5, KEY6, KEY7, KEY8, KEY9,
        A = 0x41, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        NUMPAD0 = 0x60, NUMPAD1, NUMPAD2, NUMPAD3, NUMPAD4, NUMPAD5, NUMPAD6, NUMPAD7, NUMPAD8, NUMPAD9,
        MULTIPLY, ADD, SEPARATOR, SUBTRACT, DECIMAL, DIVIDE,
        F1 = 0x70, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    /// <summary>
    /// The axes the level gizmo moves, rotates or scales along, in the order of the toolbar
    /// buttons; the engine receives the number.
    /// </summary>
    public enum Axis
    {
        X,
        Y,
        Z,
        XY,
        XZ,
        YZ,
        XYZ
    }

    /// <summary>
    /// The object a Point belongs to (CA3D_COBJECT.ptype holds its ObjectType number); None for a
    /// point on its own.
    /// </summary>
    public enum PointType
    {
        None = 0
    }
}

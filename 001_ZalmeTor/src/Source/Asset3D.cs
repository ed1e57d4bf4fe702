/*
 * Shared enumerations for animation kinds, controls, input, scene objects, physics shapes,
 * alignment, messages and a ResourceType catalog, with no methods. Most take implicit values from
 * their position, so inserting a member shifts the members after it. Several pin explicit numbers
 * instead. ResourceType reuses the numbered blocks of Input, ControlType and ObjectType (301, 401,
 * 601 onward), so many same-named members share a number across these enums. Leading-zero literals
 * such as 0301 are plain decimal in C#, because the language has no octal literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeTor.Source;
using Newtonsoft.Json;
using System.Windows.Media;

using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media.Media3D;
using ZalmeTor.RenleNex;
using System.Windows.Controls;
using ZalmeTor.Windows;

namespace ZalmeTor.Source
{
    /// <summary>
    /// None is 0, since 00 is just zero, and every other member has an explicit number from 10 to
    /// 46 with no gaps. No member has a value from 1 to 9. Reordering lines leaves each value
    /// unchanged, and the next free number after VehicleFollowPath is 47.
    /// </summary>
    public enum Animate3DType
    {
        None = 00,
        Move = 10,
        Follow = 11,
        Destination = 12,
        Rotate = 13,
        InfinitRotate = 14,
        PusherX = 15,
        PusherY = 16,
        PusherZ = 17,
        AdderX = 18,
        AdderY = 19,
        AdderZ = 20,
        AngularVelocity = 21,
        LinearVelocity = 22,
        CentralForce = 23,
        Torque = 24,
        CentralImpulse = 25,
        Sprite = 26,
        FollowRotation = 27,
        Move2D4DirectionCpu = 28,
        Move2D4DirectionWithRotationCpu = 29,
        Move2D4Direction = 30,
        Move2D4DirectionWithRotation = 31,
        FireBullet2D4Direction = 32,
        FireBullet2D4DirectionWithRotation = 33,
        FireBullet2D4DirectionCpu = 34,
        FireBullet2D4DirectionWithRotationCpu = 35,
        MoveXCpu = 36,
        MoveYCpu = 37,
        MoveZCpu = 38,
        TextureOffsetAdderX = 39,
        TextureOffsetAdderY = 40,
        RandomActionRunner = 41,
        Archery2D = 42,
        FollowRotationWithSpeed = 43,
        FollowPath = 44,
        FollowPathRotation = 45,
        VehicleFollowPath = 46
        
    }

    /// <summary>
    /// Values run 0 to 4 in declaration order, so an unset field of this type holds Play.
    /// </summary>
    public enum AnimateControl
    {
        Play,
        Pause,
        Stop,
        Reset,
        ResetValue
    }

    public enum Animate2DType
    {
        None,
        Destination,
        InfinitScale,
        Scale,
        Sprite
    }

    public enum Rotate
    {
        Default,
        Center,
        Custom
    }

    public enum ViewBoxEffect
    {
        None,
        Zoom

    }

    /// <summary>
    /// NoCollission is 0 and so the default. The cylinder, capsule and cone shapes each come as an
    /// X, Y, Z triple in that order, for example CylinderX to CylinderZ at 3 to 5.
    /// </summary>
    public enum CollisionShape
    {
        NoCollission,
        Box,
        Plane,
        CylinderX,
        CylinderY,
        CylinderZ,
        Sphere,
        ConvexHull,
        TriangleMesh,
        CapsuleX,
        CapsuleY,
        CapsuleZ,
        ConeX,
        ConeY,
        ConeZ
    }

    /// <summary>
    /// Keyboard is 301 and the rest follow at 302 to 306. Keyboard to Joystick match ResourceType's
    /// 301 to 304. Current has no counterpart, and All differs, since ResourceType.All is 1000.
    /// </summary>
    public enum Input
    {
        Keyboard = 0301,
        Mouse,
        Accelerometer,
        Joystick,
        Current,
        All
    }

    /// <summary>
    /// Holds four blocks: None at 0, Keyboard and MouseTouch at 301 and 302, Text to VideoCtrl at
    /// 401 to 414, and CheckBox, OnOff and Link at 1100 to 1102. Each block matches ResourceType's
    /// numbers, where 302 is named Mouse rather than MouseTouch.
    /// </summary>
    public enum ControlType
    {
        None = 0,
        Keyboard = 0301,
        MouseTouch,
        Text = 0401,
        Image,
        Button,
        ProgressBar,
        JoystickButton,
        SoundCtrl,
        ViewBox,
        TextBox,
        Animate2D,
        Timer2D,
        Slider,
        ListBox,
        ComboBox,
        VideoCtrl,
        CheckBox = 1100,
        OnOff,
        Link
    }

    /// <summary>
    /// Unlike Input, this starts at 0 with All. ControlOption.Keyboard is 1 while Input.Keyboard is
    /// 301, so a plain cast between the two does not map same-named members.
    /// </summary>
    public enum ControlOption
    {
        All,
        Keyboard,
        Joystick,
        Accelerometer,
        MouseTouch,
        Current
    }

    public enum SoundType
    {
        None,
        SFX,
        Music,
        All
    }

    public enum InputType
    {
        Text,
        Integer,
        Decimal,
        Password
        
    }

    /// <summary>
    /// NewUpdate is pinned to 0, the same as the implicit start, so the values run 0 to 5 in
    /// declaration order.
    /// </summary>
    public enum MessagePriority 
    {
        NewUpdate = 0,
        VisitUrl,
        UpToDate,
        High,
        Medium,
        Low
    }
    public enum NetworkRequestType
    {
        ReadFile,
        SendJson,
        SendString
    }

    public enum RotationAxis
    {
        Roll,
        Pitch,
        Yaw
    }



    /// <summary>
    /// None stays 0 while SoundBox jumps to 601, so Area is 602 and Landscape is 627. These 27
    /// members match ResourceType's 601 to 627 one for one.
    /// </summary>
    public enum ObjectType
    {
        None,
        SoundBox = 0601,
        Area,
        ParticleSystem,
        Billboard,
        Elf,
        Camera,
        StaticMesh,
        Light,
        Fog,
        Aura,
        Firefly,
        Group,
        Terrain,
        AnimateMesh,       
        Animator,
        Controller,
        Timer,
        WheeledVehicle,
        SkyBox,
        SkyDome,
        Line,
        Point,
        Water,
        Human,
        PostProcess,
        Spline,
        Landscape
    }

    public enum UndoRedoAction
    {
        Undo,
        Redo
    }

    public enum ScreenEffect
    {
        None,
        PageLeft,
        PageRight,
        PageUp,
        PageDown
    }

    public enum KeyboardState
    {
        Normal = 0,
        Down, //Key pressed and down
        Up, //this key released
        Press, //just key pressed
        DBPress //Double press
    }

    /// <summary>
    /// After None, each button has Down, Up, Press and Click in the same order. Left, right and
    /// middle take 1 to 4, 5 to 8 and 9 to 12, followed by WheelBackward 13, WheelForward 14 and
    /// Move 15.
    /// </summary>
    public enum MouseState
    {
        None,
        LeftButtonDown,
        LeftButtonUp,
        LeftButtonPress,
        LeftButtonClick,
        RightButtonDown,
        RightButtonUp,
        RightButtonPress,
        RightButtonClick,
        MiddleButtonDown,
        MiddleButtonUp,
        MiddleButtonPress,
        MiddleButtonClick,
        WheelBackward,
        WheelForward,
        Move
    }

    public enum VecType
    {
        Vec2,
        Vec3,
        Vec4
    }

    /// <summary>
    /// Each member is a separate bit, so they combine with bitwise OR; for example, CLAMP | MIPMAP
    /// is 3. Without a Flags attribute, such a combination prints as the number 3, and there is no
    /// zero member for no flags.
    /// </summary>
    public enum TextureFlag
    {
        CLAMP = 1,
        MIPMAP = 2,
        BITS16 = 4,
        BITS5551 = 8
    }
    /// <summary>
    /// The digit in each name equals its value, from Filter0X at 0 to Filter3X at 3.
    /// </summary>
    public enum TextureFilter
    {
        Filter0X,
        Filter1X,
        Filter2X,
        Filter3X
    }

    public enum RenderMode
    {
        Solid,
        Wireframe
    }

    /// <summary>
    /// Eight members numbered 0 to 7, with Never pinned at 0 and Always last at 7.
    /// </summary>
    public enum Compare
    {
        Never = 0,
        Equal,
        NotEqual,
        Greater,
        Less,
        GreaterEqual,
        LessEqual,
        Always
    }

    public enum CollisionResult
    {
        Bounce,
        Stick,
        Recycle
    }


    public enum ObjFileType
    {
        Smooth,
        Flat,
        FlatAndSmooth
    }

    /// <summary>
    /// Implicit values run from None at 0 to CrossFromLine at 14. Explicit jumps then leave 15, 18
    /// and 19 unused: CollisionCircle 16, CollisionSphere 17, Comparison 20, and CheckBetween to
    /// Cross_ZLine2D at 21 to 25.
    /// </summary>
    public enum ControllerType
    {
        None,
        CircleX, //2D need, on XY plane
        CircleY, //2D need, on XZ plane
        CircleZ, //2D need, like face alien. always XY plane
        Sphere,
        Cylinder,
        RectangleX, //2D need, on XY plane
        RectangleY, //2D need, on XZ plane
        RectangleZ, //2D need, like face alien. always XY plane
        Box,
        Rotation,
        Cross_X,
        Cross_Y,
        Cross_Z,
        CrossFromLine, //Take two variable point to create a line and cross
        CollisionCircle = 16,
        CollisionSphere,
        Comparison = 20,
        CheckBetween,
        Cross_X2D, // basic 2D circle crossing controller 
        Cross_Z2D, //basic 2D circle crossing controller
        Cross_XLine2D, // from 2 vec3, move on x axis
        Cross_ZLine2D
    }

    public enum ControllerActionType
    {
        None,
        DeleteAnyObject,
    }

    public enum SoundControl
    {
        Play,
        Stop,
        Pause
    }

    public enum VisibilityCtrl
    {
        Manual,
        Automatic
    }

    public enum LightType
    {
        Directional,
        Point,
        Spot
    }

    public enum AreaActionType
    {
        HideAndDisableCollision,
        DisableCollision,
    }

    public enum CtrlAlignment
    {
        None,
        XMiddle,
        YMiddle,
        Center,
        Left,
        LeftMiddle,
        Right,
        RightMiddle,
        Top,
        TopLeft,
        TopRight,
        TopMiddle,
        Bottom,
        BottomLeft,
        BottomRight,
        BottomMiddle
    }

    /// <summary>
    /// This shares its name with System.Windows.TextAlignment. Code inside this namespace resolves
    /// to this enum first, but a file importing both namespaces must qualify the name. Right is 1
    /// and Left is 2 here, so casting from the WPF enum does not map same-named members.
    /// </summary>
    public enum TextAlignment
    {
        None,
        Right,
        Left,
        Center        
    }

    /// <summary>
    /// This shares its name with System.Windows.VerticalAlignment, so a file importing both
    /// namespaces must qualify it. Top, Center and Bottom have the same values 0 to 2 in both
    /// enums.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum Intensity
    {
        Low,
        Normal,
        High
    }

    public enum HumanMode
    {
        TPS,
        FPS,
        Character2D
    }

    /// <summary>
    /// Stop is 0, so an unset field of this type holds Stop rather than Idle.
    /// </summary>
    public enum HumanAnimateType
    {
        Stop,
        Idle,
        Walk,
        WalkBackward,
        WalkLeft,
        WalkRight,
        Jump,
        Crouching,
        Dead
    }

    public enum ConstraintType
    {
        SixD,
        Hinge,
        Slider,
        ConeTwist,
        Point,
        Universal
    }

    /// <summary>
    /// Having no access modifier, this is internal. It is usable only within this assembly, and
    /// public members of public types cannot expose it.
    /// </summary>
    enum PostProcessType
    {
        None,
        Blur
    }

    public enum CollisionSide
    {
        None,
        Top,
        Bottom,
        Front,
        Back,
        Right,
        Left
    }

    /// <summary>
    /// Directions alternate per axis. Value / 2 gives 0, 1, 2 for X, Y, Z, and value % 2 is 1 for
    /// the negative side; for example, Y_Negetive is 3, giving 1 and 1.
    /// </summary>
    public enum AxisDirection
    {
        X_Positive,
        X_Negetive,
        Y_Positive,
        Y_Negetive,
        Z_Positive,
        Z_Negetive
    }

    /// <summary>
    /// Numbers are explicit and scattered, and Object (11) is declared after Vector (23).
    /// Enum.GetValues sorts by value, giving Object before Vector. Integers such as 2 or 8 cast to
    /// this type name no member.
    /// </summary>
    public enum DataType
    {
        Boolean = 1,
        Letter = 3,
        Integer = 7,
        Decimal = 10,
        Vector = 23,
        Object = 11
    }

    /// <summary>
    /// Values are 2000, 8000 and 16000, so Long is twice Medium and eight times Short. The type's
    /// default, 0, names no member.
    /// </summary>
    public enum DisplayTime
    {
        Short = 2000,
        Medium = 8000,
        Long = 16000
    }

    public enum MessageType
    {
        Notification,
        Message,
        LightMessage,
        Warnning,
        Error
    }

    /// <summary>
    /// Values are sequential, not bits: GET | SET equals 1, which is SET. GetSet (2) must be tested
    /// as its own value.
    /// </summary>
    public enum MethodeType
    {
        GET,
        SET,
        GetSet
    }

    public enum NotifyType
    {
        None,
        MessageBox,
        MainMessage
    }

    public enum OperationSystemType
    {
        Windows,
        Android,
        iOS
    }

    /// <summary>
    /// Values form numbered blocks: None 0 with Any -1 and Unknown -2, then 1 to 5, 11 to 49, and
    /// blocks from 101, 201, 301, 401, 500, 601, 700, 801 and 1100. Enum.GetValues orders by
    /// unsigned magnitude, so Any and Unknown come last there.
    /// </summary>
    public enum ResourceType
    {
        None = 0,
        Any = -1,
        Unknown = -2,
        Command = 1,
        Condition,
        LocalVariable,
        LocalList,
        ParamCount,
        Value = 11,
        StringValue,
        VectorValue,
        ColorValue,
        Blend,
        Gradient,
        Matrix,
        Alignment,
        Visibility,
        RotationType,
        TextAlignment,
        ViewBoxEffect,
        SoundType,
        ControlOption,
        ShadowOption,
        ScreenEffect,
        KeyboardKey,
        KeyboardState,
        MouseState,
        AnimateControl,
        Animate3DType,
        Animate2DType,
        Compare,
        ControllerType,
        RotationAxis,
        ObjectType,
        LightType,
        AreaActionType,
        InputType,
        OperationSystemType,
        TimeFormat,
        ControlType,
        AxisDirection,
        ControllerActionType,
        HumanAnimateType,
        CollisionSide,
        ConstraintType,
        VerticalAlignment,
        PostProcessType,
        /// <summary>
        /// Game to Math run 101 to 111.
        /// </summary>
        Game = 101,
        Utils,
        Calculation,
        BitOperator,
        DateTime,
        String,
        Vector,
        Color,
        Material,
        Time,
        Math,
        Font = 201,
        Language,
        GameString,
        Texture,
        SoundFile,
        Variable,
        List,
        GameFile,
        VideoFile,
        /// <summary>
        /// Keyboard to Joystick, 301 to 304, equal Input's first four values. Mouse shares 302 with
        /// ControlType.MouseTouch.
        /// </summary>
        Keyboard = 301,
        Mouse,
        Accelerometer,
        Joystick,
        /// <summary>
        /// Text to VideoCtrl, 401 to 414, equal the same-named ControlType members.
        /// </summary>
        Text = 401,
        Image,
        Button,
        ProgressBar,
        JoystickButton,
        SoundCtrl,
        ViewBox,
        TextBox,
        Animate2D,
        Timer2D,
        Slider,
        ListBox,
        ComboBox,
        VideoCtrl,
        Screen = 500,
        /// <summary>
        /// SoundBox to Landscape equal ObjectType's values. Plane to Sphere continue at 628 to 632
        /// with no ObjectType counterpart.
        /// </summary>
        SoundBox = 601,
        Area,
        ParticleSystem,
        Billboard,
        Elf,
        Camera,
        StaticMesh,
        Light,
        Fog,
        Aura,
        Firefly,
        Group,
        Terrain,
        AnimateMesh,
        Animator,
        Controller,
        Timer,
        WheeledVehicle,
        SkyBox,
        SkyDome,
        Line,
        Point,
        Water,
        Human,
        PostProcess,
        Spline,
        Landscape,
        Plane,
        Box,
        Cylinder,
        Pyramid,
        Sphere,
        Level = 700,
        Action = 801,
        Shader,
        Product,
        /// <summary>
        /// These round numbers are declared apart from their blocks. Primitive 200 sits just below
        /// Font 201, Input 300 below Keyboard 301, Control 400 below Text 401, Object 600 below
        /// SoundBox 601, and Other 800 below Action 801.
        /// </summary>
        Primitive = 200,
        Input = 300,
        Control = 400,
        Object = 600,
        Other = 800,
        All = 1000,
        /// <summary>
        /// CheckBox, OnOff and Link, 1100 to 1102, equal the same members of ControlType.
        /// </summary>
        CheckBox = 1100,
        OnOff,
        Link
    }

    /// <summary>
    /// None is last, at 4, so an unset field of this type holds Object.
    /// </summary>
    public enum SceneState
    {
        Object,
        Screen,
        Level,
        Game,
        None
    }

    public enum SceneTools
    {
        None,
        Select,
        MultipleSelect,
        MoveSelect,
        RotateSelect,
        ScaleSelect
    }

    public enum ShadowOption
    {
        All,
        Character,
        Without
    }

    public enum TimeFormat
    {
        MM_SS,
        SS_MS,
        MM_SS_MS,
        HH_MM,
        HH_MM_SS,
        HH_MM_SS_MS
    }

    public enum TranslationType
    {
        NONE,
        MOVE,
        SCALE,
        ROTATE
    }

    public enum ViewMode
    {
        Perspective,
        V2D,
        Front,
        Top,
        Left,
        Right,
        Back,
        Bottom
    }

}

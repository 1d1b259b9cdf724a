using System;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// The input classes a command answers to, as the native command router knows them; a command
    /// may answer to several (e.g. wheel rotation and drag and drop).
    /// </summary>
    [Flags]
    public enum HrsCommandClassTypes
    {
        None = 0,
        KeyDownClass = 0x1,
        MouseButtonDownClass = 0x2,
        MouseButtonUpClass = 0x4,
        MouseWheelClass = 0x8,
        WheelRotationClass = 0x10,
        DragAndDropClass = 0x20,
        ExplicitClass = 0x40,
        Command = 0x80,
        DisplaySpecific = 0x100,
        MarkerCommand = 0x200
    }

    /// <summary>
    /// The views a command is routed to, as the native command router knows them.
    /// </summary>
    public enum HrsCommandViewType
    {
        None = 0,
        ActiveView,
        FocusView,
        FocusOrActiveView,
        AllViews,
        Image,
        ManagedImage,
        Target,
        Layout,
        VR
    }

    /// <summary>
    /// The command categories as the native command router numbers them: a category's position in
    /// CommandCategories' list.
    /// </summary>
    public enum HrsCommandCategoryType
    {
        None = 0,
        ZoomPan = 1,
        WindowLevel = 2,
        WindowLevel3D = 3,
        LoadSaveSpBk = 4,
        Layout = 5,
        Link = 6,
        ImageViewport = 7,
        Flag = 8,
        IndexViewport = 9,
        Workflow = 10,
        MagnifyingGlass = 11,
        PostProcessing = 12,
        Annotations = 13,
        Miscellaneous = 14,
        PatientDocumentation = 15,
        PrintImages = 16,
        Reorient = 17,
        SendImages = 18,
        HrmIntegration = 19,
        Mpr = 20,
        Overlays = 21
    }

    /// <summary>
    /// How a command group decides whether it can execute: all of its commands must, or any one.
    /// </summary>
    public enum CanExecuteMode
    {
        All,
        Any,
        AnyCanExecute = Any
    }
}

/*
 * Defines the option enumerations for configuration: scope levels and families, spine labelling,
 * arrow, measurement and cursor settings, vertebra and disc labels, and trace flags. Most members
 * carry explicit integer values, so each name stays tied to a fixed number whatever its place in
 * the declaration.
 */
using System;

using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Values run 1, 2, 4, 5 and the enum has no Flags attribute; Top (5) equals Base | User
    /// numerically, so a bitwise test for User would also match Top.
    /// </summary>
    public enum ConfigurationLevel
    {
        Base     = 1,
        Site     = 2,
        User     = 4,
        Top      = 5
    };

    public enum ConfigurationFamily
    {
        Base,
        Site,
        User,
        ConfigFiles
    };

    public enum SpineLabelDirectionSetting
    {
        HeadToFoot = 0,
        FootToHead = 1
    };

    public enum SpineLabelRegionSetting
    {
        Cervical  = 0,
        Thoracic  = 1,
        Lumbar    = 2,
        Default   = 3
    };

    public enum ArrowHeadPositionSetting
    {
        Start = 0,
        End = 1,
        Both = 2
    };

    public enum AnnotationMeasurementUnits
    {
        Cm = 0,
        Mm = 1,
    };

    public enum MeasurementStyleSetting
    {
        Line = 0,
        Pointer = 1,
        End = 2 
    };

    public enum MeasurementPositionSetting
    {
        Start = 0,
        Vertex = 1,
        End = 2
    };

    public enum AnnotationCursorSetting
    {
        Cross = 0,
        Arrow = 1
    };

    /// <summary>
    /// S1 is 24 and L6 is 25, so numeric order stops following the spine once L6 is involved.
    /// </summary>
    public enum ConfigVertebraLabel
    {
        C1 = 0,
        C2 = 1,
        C3 = 2,
        C4 = 3,
        C5 = 4,
        C6 = 5,
        C7 = 6,
        T1 = 7,
        T2 = 8,
        T3 = 9,
        T4 = 10,
        T5 = 11,
        T6 = 12,
        T7 = 13,
        T8 = 14,
        T9 = 15,
        T10 = 16,
        T11 = 17,
        T12 = 18,
        L1 = 19,
        L2 = 20,
        L3 = 21,
        L4 = 22,
        L5 = 23,
        S1 = 24,
        L6 = 25,
    }

    /// <summary>
    /// L5_S1 (23) comes before L5_L6 (24) and L6_S1 (25), so the values are not in strict
    /// top-to-bottom order either.
    /// </summary>
    public enum ConfigDiscLabel
    {
        C1_C2 = 0,
        C2_C3 = 1,
        C3_C4 = 2,
        C4_C5 = 3,
        C5_C6 = 4,
        C6_C7 = 5,
        C7_T1 = 6,
        T1_T2 = 7,
        T2_T3 = 8,
        T3_T4 = 9,
        T4_T5 = 10,
        T5_T6 = 11,
        T6_T7 = 12,
        T7_T8 = 13,
        T8_T9 = 14,
        T9_T10 = 15,
        T10_T11 = 16,
        T11_T12 = 17,
        T12_L1 = 18,
        L1_L2 = 19,
        L2_L3 = 20,
        L3_L4 = 21,
        L4_L5 = 22,
        L5_S1 = 23,
        L5_L6 = 24,    // special support for L6
        L6_S1 = 25
    }


    /// <summary>
    /// Powers of two, so levels combine: Error | Warning is 3, and all five together make 31.
    /// </summary>
    [Flags]
    public enum TraceLevel
    {
        Error   = 1, 
        Warning = 2,
        Event   = 4,
        Service = 8,
        Debug   = 16
    }
}

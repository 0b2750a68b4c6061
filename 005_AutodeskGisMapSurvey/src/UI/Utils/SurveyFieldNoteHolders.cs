/*
 * Fifty subclasses of SurveyFieldNoteExpBase, each adding nothing but a constructor that forwards
 * an array of SurveyFieldNoteExp to the base. Being distinct types, they let each note count have
 * its own class, while PropertySorterConverter treats them all alike through the base type: it
 * matches any holder with "as SurveyFieldNoteExpBase" and builds one read-only row per entry of
 * the base's Values, up to 50, each row reading holder[index].
 */
namespace Autodesk.Gis.Map.Survey.UI.Utils.Internals
{
    // The field-notes holders for 1 to 50 notes; holder N shows N notes in the property grid
    // (PropertySorterConverter gives one row per note).
    public class SurveyFieldNoteExpBase1 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase1(SurveyFieldNoteExp[] notes) : base(notes) { } }
    /// <summary>
    /// The number of rows shown is taken from the base's Values length each time the grid asks for
    /// properties, not from the number in the class name.
    /// </summary>
    public class SurveyFieldNoteExpBase2 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase2(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase3 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase3(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase4 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase4(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase5 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase5(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase6 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase6(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase7 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase7(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase8 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase8(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase9 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase9(SurveyFieldNoteExp[] notes) : base(notes) { } }
    /// <summary>
    /// Rows are named Note1, Note2 and so on, and each is displayed as the localized
    /// SurveyFieldNoteName plus its 1-based position. For example, index 9 shows as that name
    /// followed by " 10".
    /// </summary>
    public class SurveyFieldNoteExpBase10 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase10(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase11 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase11(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase12 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase12(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase13 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase13(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase14 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase14(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase15 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase15(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase16 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase16(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase17 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase17(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase18 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase18(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase19 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase19(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase20 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase20(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase21 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase21(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase22 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase22(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase23 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase23(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase24 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase24(SurveyFieldNoteExp[] notes) : base(notes) { } }
    /// <summary>
    /// Every row of a holder is read-only, and its setter throws NotSupportedException, so no note
    /// can be replaced through the grid row.
    /// </summary>
    public class SurveyFieldNoteExpBase25 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase25(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase26 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase26(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase27 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase27(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase28 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase28(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase29 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase29(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase30 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase30(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase31 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase31(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase32 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase32(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase33 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase33(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase34 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase34(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase35 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase35(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase36 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase36(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase37 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase37(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase38 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase38(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase39 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase39(SurveyFieldNoteExp[] notes) : base(notes) { } }
    /// <summary>
    /// A holder whose base Values is null shows no rows rather than failing.
    /// </summary>
    public class SurveyFieldNoteExpBase40 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase40(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase41 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase41(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase42 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase42(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase43 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase43(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase44 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase44(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase45 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase45(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase46 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase46(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase47 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase47(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase48 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase48(SurveyFieldNoteExp[] notes) : base(notes) { } }
    public class SurveyFieldNoteExpBase49 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase49(SurveyFieldNoteExp[] notes) : base(notes) { } }
    /// <summary>
    /// The last holder matches the converter's cap of 50. Any holder whose Values has more entries
    /// still shows only indices 0 to 49.
    /// </summary>
    public class SurveyFieldNoteExpBase50 : SurveyFieldNoteExpBase { public SurveyFieldNoteExpBase50(SurveyFieldNoteExp[] notes) : base(notes) { } }
}

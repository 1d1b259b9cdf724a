using System.Collections.Generic;

internal partial class Module1
{
    /// <summary>The ids of the studies a study context helper holds, as DerivedSeriesDialogHandler.CloseStudyCanceled takes them.</summary>
    internal static unsafe IEnumerable<int> osp(COSupport.StudyContextHelper* studyCtxHelper)
    {
        List<int> studyIds = new List<int>();
        int count = GetStudyCount(studyCtxHelper);
        for (int i = 0; i < count; i++)
        {
            studyIds.Add(GetStudyId(studyCtxHelper, i));
        }
        return studyIds;
    }

    /// <summary>The id of the referenced study, alone.</summary>
    internal static unsafe IEnumerable<int> osp(ATL.ju* spRefStudy)
    {
        return new List<int> { GetStudyId(spRefStudy) };
    }
}

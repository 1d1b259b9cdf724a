internal partial class Module1
{
    /// <summary>
    /// Writes 1 to *opEndDialog before passing the pressed item with dkg to het, then returns 1.
    /// ipUnknownObject is not read here.
    /// </summary>
    internal static unsafe int OnBookmarkDialogItemPressed(tagEGeneralDlgItem iePressedDlgItem, int* opEndDialog, void* ipUnknownObject)
    {
        *opEndDialog = 1;
        het(dkg, iePressedDlgItem);
        return 1;
    }

    /// <summary>
    /// Copies the IID_IValvaRenSavePresentationPropertyPage value into dnz, so code reading dnz
    /// sees that IID only after this call.
    /// </summary>
    internal static void InitSavePresentationPropertyPageIid()
    {
        dnz = IID_IValvaRenSavePresentationPropertyPage;
    }

    /// <summary>
    /// Returns a null pointer, so callers receive no name string.
    /// </summary>
    internal static unsafe char* GetBookmarkDialogName()
    {
        return null;
    }

    /// <summary>
    /// These Init and Term bodies are empty, so calling them in any order leaves o unchanged.
    /// </summary>
    internal static unsafe void InitBookmarkDialogController(yf* o)
    {
    }

    internal static unsafe void TermBookmarkDialogController(yf* o)
    {
    }

    /// <summary>
    /// Unlike the bookmark handler, this one never writes *opEndDialog. It returns 0 at once when
    /// ipUnknownObject is null. Otherwise it treats the object as the study presentation
    /// controller, hands it and the item to hjw, and returns 1.
    /// </summary>
    internal static unsafe int OnStudyPresentationDialogItemPressed(tagEGeneralDlgItem iePressedDlgItem, int* opEndDialog, void* ipUnknownObject)
    {
        if (ipUnknownObject == null)
        {
            return 0;
        }
        hjw((CValvaRenSaveStudyPresentationDialogController*)ipUnknownObject, iePressedDlgItem);
        return 1;
    }

    internal static unsafe char* GetStudyPresentationDialogName()
    {
        return null;
    }

    internal static unsafe void InitStudyPresentationDialogController(yw* o)
    {
    }

    internal static unsafe void TermStudyPresentationDialogController(yw* o)
    {
    }

    internal static unsafe int BookmarkToolQueryState(CValvaRenSaveBookmarkTool* o)
    {
        return 0;
    }

    internal static unsafe void BookmarkToolReset(CValvaRenSaveBookmarkTool* o)
    {
    }

    internal static unsafe void BookmarkToolRelease(CValvaRenSaveBookmarkTool* o)
    {
    }

    /// <summary>
    /// Reports an empty mapping by writing 0 to the size, and returns 0.
    /// </summary>
    internal static unsafe int GetBookmarkToolMapping(CValvaRenSaveBookmarkTool* o, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *opnMappingSize = 0;
        return 0;
    }

    internal static unsafe int BookmarkToolQueryOption(CValvaRenSaveBookmarkTool* o)
    {
        return 0;
    }

    /// <summary>
    /// Writes a count of 0 and a null array but returns 1, whereas the mapping query returns 0.
    /// </summary>
    internal static unsafe int GetBookmarkToolPropertyPages(CValvaRenSaveBookmarkTool* o, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
    {
        *opnCount = 0;
        *oppstPropertyPagesGUIDArray = null;
        return 1;
    }

    internal static unsafe char* GetPresentationToolName()
    {
        return null;
    }

    internal static unsafe void InitPresentationTool(zh* o)
    {
    }

    internal static unsafe int PresentationToolQueryState(zh* o)
    {
        return 0;
    }

    internal static unsafe int StudyPresentationToolQueryState(CValvarenSaveStudyPresentationTool* o)
    {
        return 0;
    }

    /// <summary>
    /// Like the bookmark mapping, this sets the size to 0 and returns 0.
    /// </summary>
    internal static unsafe int GetStudyPresentationToolMapping(CValvarenSaveStudyPresentationTool* o, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *opnMappingSize = 0;
        return 0;
    }

    internal static unsafe int StudyPresentationToolQueryOption(CValvarenSaveStudyPresentationTool* o)
    {
        return 0;
    }

    /// <summary>
    /// Reports the tool as permanently active by writing 1, while the return value is 0.
    /// </summary>
    internal static unsafe int GetStudyPresentationToolPermanentActive(CValvarenSaveStudyPresentationTool* o, byte* opbIsPermanentActive)
    {
        *opbIsPermanentActive = 1;
        return 0;
    }
}

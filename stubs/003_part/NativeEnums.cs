// Stands in for the native enums of 003_part's DLL (its C++ headers are not in the repo): the members the code names.

internal enum EInvalidationMode
{
    eIM_OnlyToolBar = 1
}

internal enum tagEPersistMode
{
}

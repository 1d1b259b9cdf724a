/*
 * Collection change kinds, numbered 0 to 5 in declaration order and ending with ReplaceAll.
 */
namespace Valvaren.Hrs
{
    public enum CustomNotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Clear,
        ReplaceAll
    }
}

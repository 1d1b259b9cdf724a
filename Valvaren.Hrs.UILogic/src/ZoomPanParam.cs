/*
 * A zoom value paired with a pan vector, set once through the constructor and read-only
 * afterwards.
 */
namespace Valvaren.Hrs.UILogic
{
    struct ZoomPanParam
    {
        public ZoomPanParam(Zoom zoom, Vector3 pan)
            : this()
        {
            Zoom = zoom;
            Pan = pan;
        }

        public Zoom Zoom { get; private set; }
        public Vector3 Pan { get; private set; }
    }
}

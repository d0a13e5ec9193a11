// Stand-in for Unity Input System: the mouse and its position control (set by warping; nothing reads a device), and key names.
namespace UnityEngine.InputSystem
{
    public enum Key
    {
        None,
        F2
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();

        public void WarpCursorPosition(Vector2 position)
        {
            this.position.x.value = position.x;
            this.position.y.value = position.y;
        }
    }

    public class Vector2Control
    {
        public AxisControl x { get; } = new AxisControl();

        public AxisControl y { get; } = new AxisControl();

        public Vector2 ReadValue()
        {
            return new Vector2(x.value, y.value);
        }
    }

    public class AxisControl
    {
        internal float value;

        public float ReadValue()
        {
            return value;
        }
    }
}

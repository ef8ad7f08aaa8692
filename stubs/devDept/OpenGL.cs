// Stand-in for Eyeshot's OpenGL bindings (namespace OpenGL, class gl): the constants and calls
// the code makes; nothing is drawn.
namespace OpenGL
{
    public static class gl
    {
        public const uint LINES = 0x0001, QUADS = 0x0007, DEPTH_TEST = 0x0B71, BLEND = 0x0BE2, LINE_SMOOTH = 0x0B20,
            COLOR_LOGIC_OP = 0x0BF2, XOR = 0x1506, FRONT_AND_BACK = 0x0408, FILL = 0x1B02;
        public static void Begin(uint mode) { }
        public static void End() { }
        public static void Enable(uint cap) { }
        public static void Disable(uint cap) { }
        public static void LineWidth(float width) { }
        public static void LogicOp(uint op) { }
        public static void PolygonMode(uint face, uint mode) { }
        public static void Color3ub(byte r, byte g, byte b) { }
        public static void Color4ub(byte r, byte g, byte b, byte a) { }
        public static void Vertex3d(double x, double y, double z) { }
    }
}

// Stand-in for the XNA Framework's Keys and Buttons (Microsoft.Xna.Framework.Input), which no
// registry serves: the keys and buttons that the engine and the games name, with XNA's values.
namespace Microsoft.Xna.Framework.Input
{
    public enum Keys
    {
        Enter = 13,
        Escape = 27,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        A = 65,
        B = 66,
        C = 67,
        D = 68,
        F = 70,
        H = 72,
        I = 73,
        S = 83,
        W = 87,
    }

    public enum Buttons
    {
        Back = 32,
        BigButton = 2048,
        A = 4096,
        X = 16384,
        Y = 32768,
    }
}

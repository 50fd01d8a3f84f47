// Stand-in for UnityEngine.UI's Text and Image: plain holders of what the scripts set.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic { }
}

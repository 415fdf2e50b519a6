// Stand-in for Unity's UI (UnityEngine.UI): the values only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        float _value;
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

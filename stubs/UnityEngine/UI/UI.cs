// Stand-in for Unity's UI: a Text prints each change of its text; a Button is only a target for
// the scene's clicks.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string value = "";
        public FontStyle fontStyle;

        public string text
        {
            get => value;
            set
            {
                if (value == this.value)
                    return;
                this.value = value;
                if (gameObject.inScene)
                    Engine.Print("text: " + name + " = " + value);
            }
        }
    }

    public class Button : Behaviour { }
}

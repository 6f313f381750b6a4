// Stand-in for Unity's UI module (UnityEngine.UI): only the members that the scripts in src/ call.
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        bool on;
        public ToggleGroup group;

        /// <summary>Turning a toggle on turns the other toggles of its group off.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (!value || group == null) return;
                foreach (Toggle other in Engine.objects.SelectMany(o => o.GetComponents<Toggle>()).Where(t => t != this && t.group == group)) other.on = false;
            }
        }
    }
}

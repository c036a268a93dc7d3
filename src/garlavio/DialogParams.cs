/*
 * Fluent builder for dialog opening options: Build is the only way to create one, and each Set
 * method stores a value and returns the same object so calls can be chained. The private setters
 * keep the values unchangeable except through these methods.
 */
namespace garlavio
{
    public class DialogParams
    {
        public string Name { get; private set; }

        public object Arg { get; private set; }

        public DialogCallBack Callback { get; private set; }

        /// <summary>
        /// Null means no shadow alpha was set, which differs from an explicit 0.
        /// </summary>
        public float? AlphaShadow { get; private set; }

        /// <summary>
        /// Holds the enum's zero value unless SetClickOutsideMode is called.
        /// </summary>
        public ClickOutsideMode ClickOutsideMode { get; private set; }

        private DialogParams()
        {
            this.AlphaShadow = null;
        }

        public static DialogParams Build(string Name)
        {
            return new DialogParams
            {
                Name = Name
            };
        }

        public DialogParams SetArg(object Arg)
        {
            this.Arg = Arg;
            return this;
        }

        public DialogParams SetAlphaShadow(float AlphaShadow)
        {
            this.AlphaShadow = AlphaShadow;
            return this;
        }

        public DialogParams SetClickOutsideMode(ClickOutsideMode ClickOutsideMode)
        {
            this.ClickOutsideMode = ClickOutsideMode;
            return this;
        }

        public DialogParams SetCallBack(DialogCallBack Callback)
        {
            this.Callback = Callback;
            return this;
        }
    }
}

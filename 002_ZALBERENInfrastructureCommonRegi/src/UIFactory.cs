using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace ZALBEREN.Globalization
{
    /// <summary>
    /// The texts of the forms' controls, from the table Strings\UI.txt, keyed
    /// formName.controlName.Text.
    /// </summary>
    public class UIFactory : ResourceFactory
    {
        private static UIFactory _instance;
        private List<Form> _forms = new List<Form>();

        private UIFactory() : base("UI")
        {
        }

        public static UIFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Starts the program in the user's regional language: the UI culture follows the
        /// thread's culture.
        /// </summary>
        public static void SetLocalization()
        {
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>
        /// The key itself is returned when the table lacks it.
        /// </summary>
        public static string GetString(string key)
        {
            return Instance.Lookup(key, key);
        }

        /// <summary>
        /// Applies the table's texts to the form's controls, and again on every ApplyCulture
        /// until the form is disposed.
        /// </summary>
        public void AddForm(Form form)
        {
            _forms.Add(form);
            form.Disposed += delegate { _forms.Remove(form); };
            ApplyStrings(form);
        }

        public override void ApplyCulture(CultureInfo culture)
        {
            base.ApplyCulture(culture);
            foreach (Form form in _forms)
                ApplyStrings(form);
        }

        private void ApplyStrings(Form form)
        {
            string formName = string.IsNullOrEmpty(form.Name) ? form.GetType().Name : form.Name;
            ApplyStrings(formName, form.Controls);
        }

        /// <summary>
        /// Controls without an entry keep their text; child controls are searched too.
        /// </summary>
        private void ApplyStrings(string formName, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                string text = Lookup(formName + "." + control.Name + ".Text", null);
                if (text != null)
                    control.Text = text;
                ApplyStrings(formName, control.Controls);
            }
        }
    }
}

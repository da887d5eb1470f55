using System.Text;
using Xamarin.Forms;

namespace VelvoLio.Views.System
{
    /// <summary>
    /// Lays the digits typed into the Entry over Mask: each X takes the next digit, any other
    /// character is written as it stands while digits are left to place.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; } = string.Empty;

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            var digits = new StringBuilder();
            foreach (char c in e.NewTextValue)
                if (char.IsDigit(c))
                    digits.Append(c);

            var text = new StringBuilder();
            int next = 0;
            foreach (char m in Mask)
            {
                if (next == digits.Length)
                    break;
                text.Append(m == 'X' ? digits[next++] : m);
            }
            entry.Text = text.ToString();
        }
    }
}

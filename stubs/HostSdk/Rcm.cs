// Stand-in for the broadcaster SDK's button skinning (RCM): it remembers the buttons and the
// image it is given and draws nothing. Not the broadcaster's code.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RCM
{
    public class cButton : IDisposable
    {
        readonly List<IntPtr> _buttons = new List<IntPtr>();

        public cButton(IntPtr formHandle)
        {
        }

        public Image PushbuttonGraphic { get; set; }

        public void Add(IntPtr button)
        {
            _buttons.Add(button);
        }

        public void Remove(IntPtr button)
        {
            _buttons.Remove(button);
        }

        public void Dispose()
        {
            _buttons.Clear();
        }
    }
}

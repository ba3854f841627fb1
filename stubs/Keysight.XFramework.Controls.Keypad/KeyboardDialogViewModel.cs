// Stand-in for the framework's on-screen keyboard dialog. OpenCoupled opens it over a text value, showing
// an initial text; Accept checks the text with the validation (a message keeps the dialog open), writes it
// to the value and closes with OK; Cancel closes with Cancel. Closing calls the close action.
// The dialog opened last stays the Instance after it closed.
using System;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Keysight.XFramework.Controls.Keypad
{
    public class KeyboardDialogViewModel : ViewModelBase
    {
        private LocalStringValue _target;
        private Func<string, string> _validate;
        private Action _onClose;

        private KeyboardDialogViewModel(IViewModel parent, ServiceContext serviceContext)
            : base(parent, Locator.Combine(parent != null ? parent.ViewLocator : null, "Keyboard"), serviceContext)
        {
        }

        public enum EnterKeyBehavior
        {
            Accept
        }

        public static KeyboardDialogViewModel Instance { get; private set; }

        public string Text { get; set; }
        public DialogButtons ModalButton { get; private set; }

        public static KeyboardDialogViewModel OpenCoupled(LocalStringValue target, string initialText, bool selectAll, string title,
            ServiceContext serviceContext, IViewModel parent, string acceptText, EnterKeyBehavior enterKeyBehavior,
            Func<string, string> validate, Action onClose, bool isModal)
        {
            var dialog = new KeyboardDialogViewModel(parent, serviceContext)
            {
                _target = target,
                _validate = validate,
                _onClose = onClose,
                Text = initialText
            };
            Instance = dialog;
            dialog.Activate();
            return dialog;
        }

        public void Accept()
        {
            var errorMessage = _validate != null ? _validate(Text) : null;
            if (errorMessage != null)
                return;
            _target.Value = Text;
            Close(DialogButtons.OK);
        }

        public void Cancel()
        {
            Close(DialogButtons.Cancel);
        }

        private void Close(DialogButtons button)
        {
            ModalButton = button;
            Deactivate();
            _onClose?.Invoke();
        }
    }
}

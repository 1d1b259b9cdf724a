/*
 * Supplies the texts for a logo view: most come from Localized resources at construction and are
 * read-only, while Version and UDINumber accept appended text. Execute passes this presenter to
 * the view's Initialize, then runs it.
 */
using System;

namespace Valvaren.Hrs.UILogic.Presenters
{
    public class PresenterValvarenLogo : IPresenterValvarenLogo
    {
        private IViewValvarenLogo _ValvarenLogo;
        private string _caption = Localized.ValvarenLogoCaption;
        private string _unit = Localized.ValvarenLogoUnit;
        private string _version = Localized.ValvarenLogoVers + " ";
        private string _UdiNumber = "UDI: ";
        private string _unitAddress = Localized.ValvarenLogoUnitAddress;
        private string _ECAddress = Localized.ValvarenLogoECText;
        private string _copyrights = "©" + DateTime.Today.Year.ToString() + " " + Localized.ValvarenLogoCopyrights;

        public PresenterValvarenLogo(IViewValvarenLogo ValvarenLogo)
        {
            if (ValvarenLogo == null) { throw new System.ArgumentNullException("ValvarenLogo"); }
            _ValvarenLogo = ValvarenLogo;
        }

        public void Execute()
        {
            _ValvarenLogo.Initialize(this);
            _ValvarenLogo.Execute();
        }

        public string Caption
        {
            get { return _caption; }
        }

        public string Unit
        {
            get { return _unit; }
        }

        public string Version
        {
            get { return _version; }
            // The setter appends rather than replaces: setting v yields the localized label, a
            // space, then v; a second set appends again after that.
            set { _version += value; }
        }

        public string UDINumber
        {
            get { return _UdiNumber; }
            // Same append behaviour: the result is "UDI: " followed by every value set, in order.
            set { _UdiNumber += value; }
        }

        public string UnitAddress
        {
            get { return _unitAddress; }
        }

        public string ECAddress
        {
            get { return _ECAddress; }
        }

        public string Copyrights
        {
            get { return _copyrights; }
        }
    }
}

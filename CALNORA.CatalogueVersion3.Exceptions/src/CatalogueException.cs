/*
 * Defines an exception that carries a severity level and an application area alongside the base
 * message, plus a title and text for display to the user, which the constructor fills with fixed
 * network-drive wording.
 */
using System;
using System.Linq;

namespace CALNORA.CatalogueVersion3.Exceptions
{
    public class CatalogueException : System.Exception
    {
        public enum ExceptionType
        {
            Information = 0,
            Error = 1,
            Critical = 2
        }

        public enum ExceptionCategory
        {
            GUI = 0,
            Search = 1,
            Database = 2
        }

        private ExceptionType _type;
        /// <summary>
        /// Type and Category can be set only inside this class, so they keep their constructor
        /// values for the exception's lifetime.
        /// </summary>
        public ExceptionType Type
        {
            get { return _type; }
            private set { _type = value; }
        }

        private ExceptionCategory _category;
        public ExceptionCategory Category
        {
            get { return _category; }
            private set { _category = value; }
        }

        private string _userMessage;
        public string UserMessage
        {
            get { return _userMessage; }
            // The protected setter lets derived exceptions replace the constructor's fixed
            // wording.
            protected set { _userMessage = value; }
        }

        private string _exceptionTitle;
        public string ExceptionTitle
        {
            get { return _exceptionTitle; }
            protected set { _exceptionTitle = value; }
        }

        /// <summary>
        /// exceptionMessage becomes the base Message, while the title and user text stay the same
        /// whatever arguments are passed.
        /// </summary>
        public CatalogueException(ExceptionType exceptionType, ExceptionCategory exceptionCategory, string exceptionMessage) : base(exceptionMessage)
        {
            Type = exceptionType;
            Category = exceptionCategory;
            ExceptionTitle = "UNC is not supported";
            UserMessage = "This Application can´t start from a Network Drive. Please restart the digital catalogue from a local Directory.";
        }
    }
}

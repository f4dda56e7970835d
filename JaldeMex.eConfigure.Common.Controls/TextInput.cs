/*
 * A text input that validates its Content through IDataErrorInfo. Depending on Format, Content
 * must either be a number between Min and Max or a string whose length lies between Min and Max.
 */
using JaldeMex.Omega.Common.Controls.Resources;
using Welsaria.Omega.Core.Library.ParameterTypes;
using System.Linq;

namespace JaldeMex.Omega.Common.Controls
{
    public class TextInput : Input, System.ComponentModel.IDataErrorInfo
    {
        protected string content;

        public DataFormat Format { get; set; }

        private double min;
        private double max;

        public string Content
        {
            get { return content; }
            set { content = value; OnPropertyChanged("Content"); }
        }

        public double Min
        {
            get { return min; }
            set
            {
                if ( min != value )
                {
                    min = value;
                    OnPropertyChanged("Min");
                }
            }
        }

        public double Max
        {
            get { return max; }
            set
            {
                if ( max != value )
                {
                    max = value;
                    OnPropertyChanged("Max");
                }
            }
        }


        public string Error
        {
            // No object-level error is reported; all validation goes through the indexer.
            get { return null; }
        }
        public string this[string columnName]
        {
            get
            {
                if( columnName == "Content" )
                {
                    // Any format other than STRING is treated as numeric. Empty text, text that
                    // double.TryParse rejects, or a value outside the inclusive range fails: with
                    // Min 0 and Max 10, "10" passes and "12" fails.
                    if( this.Format != DataFormat.STRING )
                    {
                        double value;
                        bool ParsingSucceeded = double.TryParse(this.Content, out value);
                        if( string.IsNullOrEmpty(this.Content) || !ParsingSucceeded || value > Max || value < Min )
                        {
                            return string.Format(Resources_Controls.txtErrorRangeParam, this.Min, this.Max);
                        }
                    }

                    else
                    {
                        // For strings the length is checked instead: with Min 1 and Max 5,
                        // "abcdef" has length 6 and fails.
                        if( content.Length < Min || content.Length > Max )
                        {
                            return string.Format(Resources_Controls.txtErrorStringRangeParam, this.Min, this.Max);
                        }
                    }
                }

                // Any property other than Content is always valid.
                return null;

            }
        }





        /// <summary>
        /// Content starts empty, so a numeric input reports an error until a value is entered.
        /// </summary>
        public TextInput(string labelValue, string description,bool isReadOnly) : base(labelValue, description, isReadOnly)
        {
            Content = "";
        }




    }
}

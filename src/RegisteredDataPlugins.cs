using System.Collections.Generic;
using NationalInstruments.CBSCommon.UsiDotNetApi;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Holds the file extensions and the file filter of the registered data plugins for the Usi dialog.
    /// </summary>
    internal class RegisteredDataPlugins
    {
        private UsiDataPlugin[] dataPlugins;

        private List<string> extensions;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredDataPlugins"/> class.
        /// </summary>
        public RegisteredDataPlugins()
        {
            dataPlugins = UsiFile.GetDataPlugins();

            Extensions = new List<string>();
            foreach (UsiDataPlugin plugin in dataPlugins)
            {
                foreach (string extension in plugin.Extensions)
                {
                    Extensions.Add(extension);
                    // FileFilter starts null and grows to, for example, "*.dat;*.csv;" with a
                    // trailing semicolon. With no plugins it stays null. An extension offered by
                    // two plugins appears twice here and in Extensions.
                    FileFilter += "*." + extension + ";";
                }
            }
        }

        public List<string> Extensions
        {
            get { return extensions; }
            set { extensions = value; }
        }

        public string FileFilter { get; set; }
    }
}

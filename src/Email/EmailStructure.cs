/*
 * Fills a text template file by plain string replacement, swapping every occurrence of each mapped
 * key for its value.
 */
using System.Collections.Generic;
using System.IO;

namespace WELVOVIO.Framework.Core.Email
{
    public class EmailStructure
    {
        #region Members

        private Dictionary<string, string> _mapping;
        private string _templateFilePath = string.Empty;

        #endregion

        #region Constructors

        public EmailStructure() : this("") { }

        public EmailStructure(string templateFilePath)
        {
            _mapping = new Dictionary<string, string>();
            _templateFilePath = templateFilePath;
        }

        #endregion

        #region Methods

        public void AddMapping(string key, string value)
        {
            // Dictionary.Add throws on a duplicate key, so each placeholder can be mapped only
            // once.
            _mapping.Add(key, value);
        }

        public string Map()
        {
            string result = string.Empty;

            // A missing file or empty path returns an empty string instead of throwing.
            if (File.Exists(_templateFilePath))
            {
                result = File.ReadAllText(_templateFilePath);
                // Loop through the key-value items in the Dictionary.
                foreach (string key in _mapping.Keys)
                {
                    // Keys are applied one at a time. A value that contains another key can
                    // therefore be replaced again, depending on the order in which the keys are
                    // enumerated.
                    result = result.Replace(key, _mapping[key]);
                }
            }

            return result;
        }

        #endregion
    }
}

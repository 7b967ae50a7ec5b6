// Stand-in for RazorTemplateBase of the RazorGenerator.Templating package, which NuGet here does not
// serve: a generated template overrides Execute() and writes its text; TransformText() returns it.
using System.Text;

namespace RazorGenerator.Templating
{
    public class RazorTemplateBase
    {
        private StringBuilder _output;

        public virtual void Execute()
        {
        }

        public void WriteLiteral(string textToAppend)
        {
            _output.Append(textToAppend);
        }

        public void Write(object value)
        {
            _output.Append(value);
        }

        public string TransformText()
        {
            _output = new StringBuilder();
            Execute();
            return _output.ToString();
        }
    }
}

/*
 * Checks that each braced table.field in a template goes to a callback, split into table, field
 * and format, and that the callback's text is appended to the builder. Braces without a dot, such
 * as {x}, stay as written.
 */
using System.Collections.Generic;
using System.Text;
using TalmeRia.StringUtilities;
using Xunit;

namespace TalmeRia.Tests
{
    public class MergeTemplateTests
    {
        [Fact]
        public void FieldsAreReplacedAndOtherBracesStay()
        {
            var assembly = new StringBuilder();
            var snippets = new Dictionary<string, string> { { "Sig", "Regards" } };
            var extra = new Dictionary<string, string> { { "Person.Name", "Ann" } };

            MergeTemplate.Merge(null, "Hi {Person.Name}, due {Bill.Due:d}! {TemplateSnippet.Sig} {x}", assembly, extra,
                (target, table, field, extraData, format, included) =>
                    $"[{extraData.GetValueOrDefault(table + "." + field)}|{table}.{field}|{format}|{included?[field]}]",
                snippets);

            // A format after a colon reaches the callback as "{0:d}", and a field without one as
            // "{0}". Only TemplateSnippet fields get the snippet dictionary; the others get null,
            // which is why included?[field] does not throw for Name.
            Assert.Equal("Hi [Ann|Person.Name|{0}|], due [|Bill.Due|{0:d}|]! [|TemplateSnippet.Sig|{0}|Regards] {x}", assembly.ToString());
        }
    }
}

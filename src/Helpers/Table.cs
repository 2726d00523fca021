using System.Collections;
using System.Text;
using System.Web;

namespace DortaVik.Helpers
{
    // What the plain views show: the rows of a list, or one object, as an HTML table of their properties.
    public static class Table
    {
        public static IHtmlString Rows(object model)
        {
            var html = new StringBuilder("<table>");
            foreach (var row in model as IEnumerable ?? (model == null ? new object[0] : new[] { model }))
            {
                html.Append("<tr>");
                foreach (var property in row.GetType().GetProperties())
                    html.Append("<td>").Append(HttpUtility.HtmlEncode(property.GetValue(row))).Append("</td>");
                html.Append("</tr>");
            }
            return new HtmlString(html.Append("</table>").ToString());
        }
    }
}

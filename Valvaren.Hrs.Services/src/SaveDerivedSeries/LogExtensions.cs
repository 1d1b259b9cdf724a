/*
 * Renders an exception chain as a boxed, multi-line text block for logging, with helpers that
 * indent every line of a string. ToString writes the exception's message, source, target site and
 * stack trace between dashed rules, recurses into each inner exception, and indents each nested
 * block and the final result through AddIdentation. Both AddIdentation overloads split on
 * Environment.NewLine and rejoin with the same separator.
 */
using System;
using System.Globalization;
using System.Text;

namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
  static class LogExtensions
  {
    /// <summary>
    /// Only Environment.NewLine counts as a line break, so a bare "\n" in the text on Windows does
    /// not start a new indented line.
    /// </summary>
    static string[] _splitter = new[] { Environment.NewLine };

    public static string ToString(this Exception exception
                                 ,uint           identation)
    {
        StringBuilder res = new StringBuilder();
        res.Append("+-----------------");
        res.AppendLine();
        // StackTrace is null for an exception that was never thrown, so an empty string stands in
        // before it is indented.
        string m = exception.StackTrace != null ? exception.StackTrace : string.Empty;
        res.AppendFormat(
            CultureInfo.InvariantCulture,
            "| Exception - {2}{0}{1}Source = {3}{0}{1}TargetSite = {4}{0}{1}StackTrace -> {0}{5}{0}",
            Environment.NewLine,
            "|  ",
            exception.Message,
            exception.Source,
            exception.TargetSite,
            AddIdentation(m, 1, "|"));
        if (exception.InnerException != null)
        {
          res.AppendLine("|  Inner Exception ->");
          // The nested block is built by this same method and then prefixed with "|" plus two
          // indent levels, so each level of nesting shifts further right.
          string tmp = ToString(exception.InnerException, identation);
          res.Append(AddIdentation(tmp, 2, "|"));
        }
        res.Append("+-----------------");
        res.AppendLine();

        return AddIdentation(res.ToString(), identation);
    }

    /// <summary>
    /// Adds the identation to the given string
    /// </summary>
    /// <param name="str">String to adds the identation</param>
    /// <param name="nbrTabs">Number of identation</param>
    public static string AddIdentation(this string str, uint nbrTabs)
    {
      if (nbrTabs == 0)
        return str;

      StringBuilder sb = new StringBuilder();
      StringBuilder identationSB = new StringBuilder();
      for (int i = 0; i < nbrTabs; i++)
      {
        identationSB.Append("  ");
      }

      string[] splittedString = str.Split(_splitter, StringSplitOptions.None);
      int index = 0;
      // Every line but the last is indented and closed with a newline.
      for (; index < splittedString.Length - 1; index++)
      {
        sb.Append(identationSB);
        sb.AppendLine(splittedString[index]);
      }

      // A blank last piece gets no indent, so for "a\r\nb\r\n" with one tab the split gives
      // ["a","b",""] and the result is "  a\r\n  b\r\n" without trailing spaces.
      if (splittedString[index].Trim().Length > 0)
      {
        sb.Append(identationSB);
      }

      sb.Append(splittedString[index]);

      return sb.ToString();
    }

    /// <summary>
    /// Adds the identation to the given string
    /// </summary>
    /// <param name="str">String to adds the identation</param>
    /// <param name="nbrTabs">Number of identation</param>
    /// <param name="prefix">Prefix used.</param>
    public static string AddIdentation(this string str
                                      ,uint        nbrTabs
                                      ,string      prefix)
    {
      if (string.IsNullOrEmpty(prefix))
      {
        return AddIdentation(str, nbrTabs);
      }

      StringBuilder sb = new StringBuilder();
      StringBuilder identationSB = new StringBuilder();
      // The prefix comes first, then two spaces per tab, so "|" with two tabs gives "|    ".
      identationSB.Append(prefix);
      for (int i = 0; i < nbrTabs; i++)
      {
        identationSB.Append("  ");
      }

      string[] splittedString = str.Split(_splitter, StringSplitOptions.None);
      int index = 0;
      for (; index < splittedString.Length - 1; index++)
      {
        sb.Append(identationSB);
        sb.AppendLine(splittedString[index]);
      }

      if (splittedString[index].Trim().Length > 0)
      {
        sb.Append(identationSB);
      }

      sb.Append(splittedString[index]);

      return sb.ToString();
    }
  }
}

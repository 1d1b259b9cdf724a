/*
 * Resolves file locations relative to the folder an assembly was loaded from, and reports the
 * pointer size of the running process.
 */
using System;
using System.Reflection;
using System.IO;

namespace Valvaren.Hrs.Framework.Tools
{
  public static class ToolHelpers
  {
    public static string GetExecutingAssemblyPath(Assembly assembly)
    {
      if (assembly == null)
      {
        throw new ArgumentNullException("assembly");
      }

      string assemblyPath = assembly.EscapedCodeBase;
      Uri uri = new Uri(assemblyPath);

      string localPath = uri.LocalPath;
      localPath = Path.GetFullPath(localPath);
      localPath = Path.GetDirectoryName(localPath);

      return localPath;
    }

    public static string GetAbsoluteFilePathFromExecutingAssemblyPath(Assembly assembly, string fileName)
    {
      string absolutePath = GetExecutingAssemblyPath(assembly);
      // A rooted fileName replaces the folder entirely, and GetFullPath resolves segments such as
      // .. against the result.
      string fileRelativePath = Path.Combine(absolutePath, fileName);

      string fileAbsolutePath = Path.GetFullPath(fileRelativePath);

      return fileAbsolutePath;
    }

    /// <summary>
    /// true if this compiled for 64bit operation
    /// </summary>
    public static unsafe bool Is64Bit
    {
      get { return (sizeof(IntPtr) == 8); }
    }
  }
}

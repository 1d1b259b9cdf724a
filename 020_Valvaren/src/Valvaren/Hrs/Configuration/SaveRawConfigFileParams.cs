/*
 * Carries one file name and its memory stream as a single argument object, storing both references
 * as given.
 */
using System;
using System.IO;

namespace Valvaren.Hrs.Configuration
{
  class SaveRawConfigFileParams
  {
    public String fileName;
    public MemoryStream stream;

    public SaveRawConfigFileParams(String fileName, MemoryStream stream)
    {
      this.fileName = fileName;
      this.stream = stream;
    }
  }
}

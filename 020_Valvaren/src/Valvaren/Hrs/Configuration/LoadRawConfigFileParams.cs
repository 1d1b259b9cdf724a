/*
 * Carries parallel arrays of config names and memory streams as one argument object, storing both
 * references as given.
 */
using System;
using System.IO;

namespace Valvaren.Hrs.Configuration
{
  class LoadRawConfigFileParams
  {
    public String[] configNames;
    public MemoryStream[] streams;

    public LoadRawConfigFileParams(String[] configNames, MemoryStream[] streams)
    {
      this.configNames = configNames;
      this.streams = streams;
    }
  }
}

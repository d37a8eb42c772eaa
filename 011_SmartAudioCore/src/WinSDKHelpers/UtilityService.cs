/*
 * Reads and writes registry values, and checks for or creates keys, by sending string commands
 * over a named pipe to another process. Each operation builds a new PipeClient under a shared
 * lock, sends the command name and then its arguments in a fixed order, and reads back a status
 * string, where only "ok" counts as success. The typed Int32 and string readers and writers pass
 * values as text and delegate to ReadRegistry or WriteRegistry. Errors are logged and turned into
 * false or an empty result instead of being rethrown.
 */
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Security.AccessControl;

namespace SmartAudio.Core.WinSDKHelpers
{
  public class UtilityService
  {
    // Contract between client and server
    private const string pipeName = "CxUtilPipe";

    #region Commands
    // GetVersion
    private const string GetVersion_Command = "GetVersion";

    // KeyExists
    private const string KeyExists_Command = "KeyExists";

    // CreateKey
    private const string CreateKey_Command = "CreateKey";

    // ReadRegistryDword
    private const string ReadRegistryDword_Command = "ReadRegistryDword";

    // ReadRegistryString
    private const string ReadRegistryString_Command = "ReadRegistryString";

    // WriteRegistryDword
    private const string WriteRegistryDword_Command = "WriteRegistryDword";

    // WriteRegistryString
    private const string WriteRegistryString_Command = "WriteRegistryString";
    #endregion

    /// <summary>
    /// Every instance method locks on this so that only one pipe exchange per instance runs at a
    /// time, which keeps one thread's sends and receives from interleaving with another's on the
    /// same instance.
    /// </summary>
    private object _threadLock = new object();

    /// <summary>
    /// Static and lock-free, so it can be checked before an instance exists.
    /// </summary>
    public static bool IsAvailable()
    {
      return PipeClient.IsPipeAvailable(pipeName);
    }

    #region UtilityService methods
    public string GetVersion()
    {
      // Stays empty if the exchange fails, so callers cannot tell a failure from an empty reply.
      string version = "";
      try
      {
        lock (_threadLock)
        {
          try
          {
            // Connect, send the command, then receive a single reply; this call sends no
            // arguments.
            PipeClient utilPipe = new PipeClient(pipeName, 1024);
            utilPipe.Connect();
            utilPipe.Send(GetVersion_Command);
            version = utilPipe.Receive();
          }
          catch (Exception e)
          {
            SmartAudioLog.Log(
              "UtilityService.GetVersion()",
              Severity.FATALERROR,
              "Failed to get version string",
              e
            );
          }
        }
      }
      catch (Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.GetVersion()",
          Severity.FATALERROR,
          "Failed to get version string from utility service",
          e
        );
      }
      return version;
    }

    public bool KeyExists(string hive, string key)
    {
      string status = "";
      try
      {
        lock (_threadLock)
        {
          PipeClient utilPipe = new PipeClient(pipeName, 1024);
          utilPipe.Connect();
          // The server reads the command, then hive, then key, in this exact order.
          utilPipe.Send(KeyExists_Command);
          utilPipe.Send(hive);
          utilPipe.Send(key);
          status = utilPipe.Receive();
        }
      }
      catch (Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.KeyExists()",
          Severity.FATALERROR,
          "Failed to determine if key exists: " + hive + "\\" + key,
          e
        );
      }
      // Only an exact match counts, so "OK", an error text or an empty status after a logged
      // exception all give false.
      return (status == "ok");
    }

    public bool CreateKey(string hive, string key)
    {
      string status = "";
      try
      {
        lock (_threadLock)
        {
          PipeClient utilPipe = new PipeClient(pipeName, 1024);
          utilPipe.Connect();
          utilPipe.Send(CreateKey_Command);
          utilPipe.Send(hive);
          utilPipe.Send(key);
          status = utilPipe.Receive();
        }
      }
      catch(Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.CreateKey()",
          Severity.FATALERROR,
          "Failed to create key: " + hive + "\\" + key,
          e
        );
      }
      return (status == "ok");
    }

    /// <summary>
    /// If the status is not "ok", TryParse is skipped and value keeps its old content. If the
    /// status is "ok", the reply "42" sets value to 42 and returns true, while "abc" sets value to
    /// 0 and returns false.
    /// </summary>
    public bool ReadRegistryInt32(string hive, string key, string valueName, ref Int32 value)
    {
      try
      {
        string strValue = "";
        bool status = ReadRegistry(ReadRegistryDword_Command, hive, key, valueName, ref strValue);
        return (status && Int32.TryParse(strValue, out value));
      }
      catch (Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.ReadRegistryInt32()",
          Severity.FATALERROR,
          "Failed to read registry DWORD: " + hive + "\\" + key + ":" + valueName,
          e
        );
      }
      return false;
    }

    /// <summary>
    /// value changes only when the exchange gets as far as the second Receive in ReadRegistry.
    /// </summary>
    public bool ReadRegistryString(string hive, string key, string valueName, ref string value)
    {
      try
      {
        return (ReadRegistry(ReadRegistryString_Command, hive, key, valueName, ref value));
      }
      catch (Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.ReadRegistryString()",
          Severity.FATALERROR,
          "Failed to read registry string: " + hive + "\\" + key + ":" + valueName,
          e
        );
      }
      return false;
    }

    public bool WriteRegistryInt32(string hive, string key, string valueName, Int32 value)
    {
      try
      {
        // The number travels as text, for example -5 becomes "-5", and the pipe server parses it.
        return WriteRegistry(WriteRegistryDword_Command, hive, key, valueName, value.ToString());
      }
      catch (Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.WriteRegistryInt32()",
          Severity.FATALERROR,
          "Failed to write registry DWORD: " + hive + "\\" + key + ":" + valueName,
          e
        );
      }
      return false;
    }

    public bool WriteRegistryString(string hive, string key, string valueName, string value)
    {
      try
      {
        return WriteRegistry(WriteRegistryString_Command, hive, key, valueName, value);
      }
      catch (Exception e)
      {
        SmartAudioLog.Log(
          "UtilityService.WriteRegistryString()",
          Severity.FATALERROR,
          "Failed to write registry string: " + hive + "\\" + key + ":" + valueName,
          e
        );
      }
      return false;
    }

    /// <summary>
    /// Shared by both typed readers. It sends five strings (command, hive, key, valueName) and
    /// expects two replies: the status first, then the value. The value is read even when the
    /// status is not "ok".
    /// </summary>
    private bool ReadRegistry(string command, string hive, string key, string valueName, ref string value)
    {
      string status = "";
      lock (_threadLock)
      {
        try
        {
          PipeClient utilPipe = new PipeClient(pipeName, 1024);
          utilPipe.Connect();
          utilPipe.Send(command);
          utilPipe.Send(hive);
          utilPipe.Send(key);
          utilPipe.Send(valueName);
          // status is assigned before the second Receive. If that Receive throws after an "ok"
          // status, the method returns true and value keeps its previous content.
          status = utilPipe.Receive();
          value = utilPipe.Receive();
        }
        catch (Exception e)
        {
          SmartAudioLog.Log(
            "UtilityService.ReadRegistry()",
            Severity.FATALERROR,
            "Failed to read registry through named pipe: " + hive + "\\" + key + ":" + valueName,
            e
          );
        }
      }
      return (status == "ok");
    }

    /// <summary>
    /// Shared by both typed writers. It sends command, hive, key, valueName and value in that order
    /// and expects one status reply.
    /// </summary>
    private bool WriteRegistry(string command, string hive, string key, string valueName, string value)
    {
      string status = "";
      lock (_threadLock)
      {
        try
        {
          PipeClient utilPipe = new PipeClient(pipeName, 1024);
          utilPipe.Connect();
          utilPipe.Send(command);
          utilPipe.Send(hive);
          utilPipe.Send(key);
          utilPipe.Send(valueName);
          utilPipe.Send(value);
          status = utilPipe.Receive();
        }
        catch (Exception e)
        {
          SmartAudioLog.Log(
            "UtilityService.WriteRegistryInt32()",
            Severity.FATALERROR,
            "Failed to write registry through named pipe: " + hive + "\\" + key + ":" + valueName,
            e
          );
        }
      }
      // Returns false when the server replies with anything other than "ok", or when an exception
      // left status empty.
      return (status == "ok");
    }
    #endregion
  }
}

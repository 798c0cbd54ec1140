/*
 * Bundles two strings and an EventHandler, all set by the constructor and kept in public fields.
 */
namespace DALSATO.APP {
 using System;
 using MagicLibrary;

 public class StartupEntry {
  public string btext, ltext;
  public EventHandler handler;
  public StartupEntry(string bt, string lt, EventHandler e) { 
   btext = bt; ltext = lt; handler=e;
  }
 }

}

/*
 * Runs a subclass's ExecuteTask on a worker thread and reports completion back on the UI thread by
 * polling. StartTask starts a thread only when the shared worker slot is free or its thread has
 * ended, and then starts a one-second Windows Forms timer. The worker records any exception
 * message and sets threadCompleted in finally; the next tick that sees the flag stops the timer
 * and calls FinishTask. The slot is static, so every instance shares it.
 */
using System;
using System.Threading;

namespace DALSATO.APP
{
   public abstract class BackgroundTask
   {
      protected BackgroundTask()
      {
      }

      static object Token = new object();
      /// <summary>
      /// Holds the thread last started by any instance.
      /// </summary>
      static Thread worker = null;

      protected abstract void ExecuteTask();
      protected abstract void FinishTask();

      /// <summary>
      /// Aborts the worker and waits up to 4000 ms. It returns true and clears the slot only if the
      /// thread ended in time; otherwise, or with no worker, it returns false.
      /// </summary>
      public bool AbortTask()
      {
            
         if (worker != null)
         {
            worker.Abort();

            if (worker.Join(4000))
            {
               worker = null;
               return true;
            }
         }

         return false;
      }

      string errors = null;

      bool threadCompleted = false;
      protected string ErrorMessage
      {
         get
         {
            return errors;
         }
      }

      System.Windows.Forms.Timer myTimer;

      private void TimerEventProcessor(Object myObject,
                                       EventArgs myEventArgs)
      {
         if (threadCompleted)
         {
            myTimer.Stop();		
            FinishTask();
         }
                        
      }

      private void StartWindowsTimer()
      {
         myTimer = new System.Windows.Forms.Timer();
         myTimer.Tick += new EventHandler(TimerEventProcessor);
         myTimer.Interval = 1000;  // A second
         myTimer.Start();
      }										 


      public bool StartTask()
      {
         errors = null;
         threadCompleted = false;

         if (StartThread(new ThreadStart(_ExecuteTask)))
         {
            // Start Windows Timer 
            StartWindowsTimer();
            return true;
         }

         return false;
		
      }

      public void _ExecuteTask()
      {
         try
         {
            ExecuteTask();
         }
         catch (ThreadAbortException)
         {
            // ResetAbort records "Cancelled" and lets the thread end normally, so finally still
            // marks it complete.
            Thread.ResetAbort();
            errors = "Cancelled";
         }
         catch (Exception e)
         {
            errors = e.Message;
         }
         finally
         {
            threadCompleted = true; 
         }
         
      }

      static bool StartThread(ThreadStart ts)
      {

         bool result = false;

         lock (Token)
         {
            // Starts a new thread only when none has been started or the last one has ended;
            // otherwise StartTask returns false.
            if (worker == null || !worker.IsAlive)
            {
               worker = new System.Threading.Thread(ts);
               worker.Name = "Background Task";
               result = true;
               worker.Start();
            }

         }        

         return result; 
      }
   }

}

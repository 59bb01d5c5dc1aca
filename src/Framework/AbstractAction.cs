/*
 * Defines the three-phase contract the actions implement, and runs the phases in order through
 * DoAction.
 */
using System;
using static Alteno.Utils.Logger;

using Alteno.Form;

namespace Alteno.Framework
{
    public abstract class AbstractAction : IBaseAction
    {
        /// <summary>
        /// Do some works before actual processing.
        /// For example, show notification dialog.
        /// </summary>
        public abstract ProcessResult PreProcess(BaseForm form, Context context);

        /// <summary>
        /// Do some works after actual processing.
        /// </summary>
        public abstract ProcessResult PostProcess(BaseForm form, Context context);

        /// <summary>
        /// Do actual work.
        /// </summary>
        public abstract ProcessResult DoProcess(BaseForm form, Context context);

        /// <summary>
        /// Runs PreProcess, DoProcess and PostProcess in order, each only if the one before
        /// returned ProcessOk. The result is PostProcess's value, or ProcessNG when an earlier
        /// phase fails. Example: if PreProcess returns ProcessNG, neither later phase runs and
        /// DoAction returns ProcessNG. An exception from any phase is logged with its message and
        /// also yields ProcessNG, so it does not reach the caller.
        /// </summary>
        public ProcessResult DoAction(BaseForm baseForm, Context context)
        {
            ProcessResult processResult = ProcessResult.ProcessNG;

            try
            {
                ProcessResult preProcessResult = PreProcess(baseForm, context);
                if (preProcessResult == ProcessResult.ProcessOk)
                {
                    ProcessResult doProcessResult = DoProcess(baseForm, context);
                    if (doProcessResult == ProcessResult.ProcessOk)
                    {
                        processResult = PostProcess(baseForm, context);
                    }
                }

            }
            catch (Exception se)
            {
                Log.Error("process error: " + se.Message);
                processResult = ProcessResult.ProcessNG;
            }

            return processResult;
        }
    }
}

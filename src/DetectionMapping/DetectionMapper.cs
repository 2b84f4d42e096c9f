/*
 * Converts an AbstractDetection into a Detection for display. Scalar fields are copied first, with
 * the time turned into a string. On-access detections then get their process path. Last,
 * DetailList is filled with labelled name, category, risk, description and action entries.
 */
using Reason.rsEngine.Scan.Facade;
using Reason.rsEngine.Scan.OnAccess;
using Reason.rsEngine.Scan.Quarantine;
using Reason.rsEngine.rsEngineSvc.Services.Scan.Facade;
using rsEngineSvc.Services.Scan.Facade;
using System.Collections.Generic;
using System.Reflection;
using Reason;

namespace DetectionMapping
{
	partial class DetectionMapper
	{
		#region Conversion

		internal static Detection ToDetection(AbstractDetection e)
		{
			var typedDetection = new Detection();

			// single values

			typedDetection.ID = e.ID;
			typedDetection.Source = e.DetectedAtType;
			// Type holds the runtime class name of the detection rather than a stored field.
			typedDetection.Type = e.GetType().GetTypeInfo().Name;
			typedDetection.Name = e.Name;
			typedDetection.Category = e.Category;
			typedDetection.Description = e.Description;
			typedDetection.Location = e.Group;
			typedDetection.Status = e.Status;
			typedDetection.Action = e.DetectionAction;
			typedDetection.Risk = e.Risk;
			typedDetection.File = e.Path;
			typedDetection.Quarantined = e.InQuarantine;
			typedDetection.Time = e.DetectionTime.ToString();

			typedDetection.Checked = false;
			switch(e.DetectedAtType)
			{
				case DetectionSource.OnAccessScanning:
					// Reads the process path, so on-access detections are expected to be
					// AbstractOnAccessDetection instances.
					var onaccessDetection = e as AbstractOnAccessDetection;
					typedDetection.Process = onaccessDetection.Process.Path;

					typedDetection.DetailList.Add(new KeyValuePair<string, string>("PROCESS_PATH", onaccessDetection.Process.Path));
					break;
				// These sources add no source-specific details; sources not listed here also skip
				// this step.
				case DetectionSource.Scheduled:
				case DetectionSource.UserInitiated:
				case DetectionSource.Exploit:
				case DetectionSource.Ransomware:
				case DetectionSource.Microphone:
					break;
			}

			// simple list of basic information
			typedDetection.DetailList.Add(new KeyValuePair<string, string>("NAME", e.Name));
			// For on-access detections these entries follow PROCESS_PATH, so that entry is always
			// first.
			typedDetection.DetailList.Add(new KeyValuePair<string, string>("CATEGORY", e.Category.ToString()));
			typedDetection.DetailList.Add(new KeyValuePair<string, string>("RISK", e.Risk.ToString()));
			typedDetection.DetailList.Add(new KeyValuePair<string, string>("DESCRIPTION", descriptionFormat(e)));
			typedDetection.DetailList.Add(new KeyValuePair<string, string>("ACTION", e.DetectionAction.Map(x =>
			{
				switch (x)
				{
					case DetectionAction.None:
						return "None";
					case DetectionAction.Quarantine:
						return "Quarantine";
					case DetectionAction.Remove:
						return "Remove";
					case DetectionAction.Deny:
						return "Deny";
					default:
						// Any action value other than the four named ones shows as an empty
						// string.
						return string.Empty;
				}
			})));

			return typedDetection;
		}

		#endregion
	}
}

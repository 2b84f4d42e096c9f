using Reason;
using Reason.rsBuild.Runtime;
using Reason.rsDebugView.Contracts.Loggers;
using Reason.rsEngine.Data.Logging;
using Reason.rsEngine.Data.Scanning;
using Reason.rsEngine.Features.Business;
using Reason.rsEngine.JSON.Errors;
using Reason.rsEngine.Protection.Microphone.Actions;
using Reason.rsEngine.Protection.Microphone.Areas;
using Reason.rsEngine.Protection.Microphone.Areas.Processes;
using Reason.rsEngine.Protection.Microphone.Events;
using Reason.rsEngine.Protection.Microphone.Facade;
using Reason.rsEngine.Protection.Microphone.Implementations.Events;
using Reason.rsEngine.Protection.Ransomware.Areas.Processes;
using Reason.rsEngine.Protection.Ransomware.Events;
using Reason.rsEngine.Protection.Self.Areas.Monitoring;
using Reason.rsEngine.rsEngineSvc.RPC.JSONInterface.Commands;
using Reason.rsEngine.rsEngineSvc.Services.Scan.Facade;
using Reason.rsEngine.Scan.Detections;
using Reason.rsEngine.Scan.Detections.Events;
using Reason.rsEngine.Scan.Exclusions;
using Reason.rsEngine.Scan.Exclusions.Events;
using Reason.rsEngine.Scan.Facade;
using Reason.rsEngine.Scan.OnAccess;
using Reason.rsEngine.Scan.OnAccess.Events;
using Reason.rsEngine.Scan.Quarantine;
using Reason.rsEngine.Update.Facade;
using rsDebugView.Contracts.Loggers;
using rsEngineSvc.Services.Scan.Facade;
using rsEngineSvc.Properties;
using rsEngineUpdateSvc.Services.Updater;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ScanReporting
{
	internal static partial class ScanReportWriter
	{
		#region Consume detection events for search and remove

		private static void AddCommonFields(Dictionary<string, string> dict, AbstractDetection detection)
		{
			// Additional fields
			dict["Name"] = detection.Name;
			dict["Checked"] = "No";
			dict["Action Result"] = detection.DetectionAction.ToString();
			if(detection.InQuarantine)
			{
				dict["Quarantined"] = "Yes";
			}
			else
			{
				dict["Quarantined"] = "No";
			}
			dict["Category"] = detection.Category.ToString();
			dict["Risk"] = detection.Risk.ToString();
			dict["Description"] = detection.Description;
			dict["Detected by"] = detection.DetectedBy.ToString();
			dict["Found at"] = detection.DetectionTime.ToString();
			dict["Additional information"] = detection.AdditionalInfo;
		}

		private static void AddTypeSpecificFields(Dictionary<string, string> dict, AbstractDetection detection, bool expectedToExist)
		{
			// Scan fields
			if(detection.DetectedAtType == DetectionSource.OnAccessScanning)
			{
				// Region arrow type (file, registry)
				switch(detection.TargetType)
				{
					case DetectionTarget.File:
						dict["Folder"] = detection.Group;
						dict["Exact locations"] = detection.Group;
						break;
					case DetectionTarget.Registry:
						dict["Folder"] = detection.Group;
						dict["Exact locations"] = detection.Group;
						break;
				}
				var onAccessDetection = (AbstractOnAccessDetection)detection;
				dict["Process"] = onAccessDetection.Process.Path.WebLikeFilePath();
				dict["Futher information"] = $"Blocked program: {onAccessDetection.Process.Path.WebLikeFilePath()}";
			}
			else if(detection.DetectedAtType == DetectionSource.Scheduled || detection.DetectedAtType == DetectionSource.UserInitiated)
			{
				// Region arrow type (file, registry)
				switch(detection.TargetType)
				{
					case DetectionTarget.File:
						dict["Group"] = detection.Group;
						var details = new List<string>(detection.AdditionalInfo.Split(new[] { "<br><br>" }, StringSplitOptions.None).Select(x => x.Replace("</html>", "").Replace("<html>", "")));
						details.Insert(0, $"Infected object: {detection.Name}");
						dict["Details"] = string.Join(Environment.NewLine, details);
						break;
					case DetectionTarget.Registry:
						dict["Group"] = detection.Group;
						dict["Details"] = detection.AdditionalInfo;
						break;
				}
				if(expectedToExist)
				{
					// So that we actually delete it and not just from disk
					dict["Already in quarantine"] = "Yes";
					// Additional fields
					dict["Checked"] = "Yes";
					dict["Action Result"] = DetectionAction.Pending.ToString();
					dict["Quarantined"] = "Yes";
				}
			}
		}

		private static void Exclusions_OnExclusionAdded(object sender, ExclusionAddedEvent ev) {
			var shorter = ev.Content.Length > 160 ? ev.Content.Substring(0, 160) + "..." : ev.Content;
			rsLogger.Log($"[+] {ev.Type} : {shorter}");
		}

		private static void Exclusions_OnExclusionDeleted(object sender, ExclusionDeletedEvent ev) {
			var shorter = ev.Content.Length > 160 ? ev.Content.Substring(0, 160) + "..." : ev.Content;
			rsLogger.Log($"[-] {ev.Type} : {shorter}");
		}

		/// <summary>
		/// Handler for detection status updates (Pending/Blocked/Failed).
		/// Calls quarantine search and remove for the found item if needed.
		/// </summary>
		private static void Detections_OnDetectionAction(object sender, DetectionActionEvent ev)
		{
			var detectionLoggerTag = ev.DetectionLoggerTag;
			var detectionLoggerSeverity = ev.DetectionLoggerSeverity;

			// State pending means the item has been scanned but the result hasn't been shown yet
			if (ev.Status == DetectionStatus.Pending)
			{
				if (detectionLoggerTag.HasValue && detectionLoggerSeverity.HasValue)
				{
					var description = $"Threat identified. Malware detected. Do more details in the detection tab";
					var severity = ( ((int)DetectionSeverity.Severe | (int)DetectionSeverity.High) & (int)detectionLoggerSeverity.Value) > 0 ? Severity.High : Severity.Medium;
					rsLogger.Log(description, severity, detectionLoggerTag.Value);
				}
				
				if (ev.Source == DetectionSource.OnAccessScanning)
				{
					_oasIDsToSearchRemove.Add(ev.ID);
				}
				else if (ev.Source == DetectionSource.UserInitiated || ev.Source == DetectionSource.Scheduled)
				{
					_scanIDsToSearchRemove.Add(ev.ID);
				}
				else if (ev.Source == DetectionSource.Ransomware)
				{
					_ranIDsToSearchRemove.Add(ev.ID);
				}
				else if (ev.Source == DetectionSource.Exploit)
				{
					_ranIDsToSearchRemove.Add(ev.ID);
				}
			}
			// State blocked means the scan found it's an infection and expects it to be removed automatically
			else if (ev.Status == DetectionStatus.Blocked)
			{
				if (ev.Source == DetectionSource.UserInitiated || ev.Source == DetectionSource.Scheduled)
				{
					DetectionStore.SetDetectionStatus(ev.ID, DetectionStatus.Failed);
				}
				else
				{
					DetectionStore.SetDetectionStatus(ev.ID, DetectionStatus.Ignored);
				}
			}
			// State failed means the scan found it's an infection and expects the user to perform an action
			else if (ev.Status == DetectionStatus.Failed)
			{
				if (ev.Source == DetectionSource.UserInitiated || ev.Source == DetectionSource.Scheduled)
				{
					var description = $"Threat remained undetected. This file is still on your device. Run a scan.";
					rsLogger.Log(description, Severity.Medium, LoggerTag.Scan);
				}
				else
				{
					if (detectionLoggerTag.HasValue && detectionLoggerSeverity.HasValue)
					{
						var description = $"Threat remained undetected. This file is still on your device. Run a scan.";
						var severity = ( ((int)DetectionSeverity.Severe | (int)DetectionSeverity.High) & (int)detectionLoggerSeverity.Value) > 0 ? Severity.High : Severity.Medium;
						rsLogger.Log(description, severity, detectionLoggerTag.Value);
					}
				}

				if (DetectionStore.TryGetStoreDetection(ev.ID, out var detection))
				{
					TimeMonitor.TimeMonitor.AddMonitoring(detection.Path, detection.ValueName);
				}				

				if (ev.Source == DetectionSource.OnAccessScanning)
				{
					switch (ev.Scenario)
					{
						case DetectionScenario.Alert:
						case DetectionScenario.Cancel:
							DetectionStore.SetDetectionStatus(ev.ID, DetectionStatus.Ignored);
							break;
						default:
							break;
					}
				}
			}
		}

		private static void Events_OnAutoQuarantined(object sender, AutoQuarantinedEvent ev)
		{
			rsLogger.Log($"Ransomware threat quarantined: {ev.Name}", Severity.High, LoggerTag.Scan);
		}

		/// <summary>
		/// Collects detections while scanning.
		/// </summary>
		private static void Detections_OnDetection(object sender, DetectionEvent ev)
		{
			DetectionStore.Insert(ev.Detection);
		}

		#endregion

		#region Quarantine action handler

		internal static void OnScanBegin()
		{
			
		}

		internal static void OnScanFinish()
		{
			
		}

		#endregion

		#region Quarantine listeners

		// [*] Task started - Search and remove started
		// [*] Task updated (on detection) - Search and remove is cleaning a detection | Periodical updates due to timeout issue
		// [^] Task ended (on detection) - Search and remove is finished cleaning a detection
		// [*] Task ended (on full routine) - Search and remove is finished cleaning everything, finish flow

		// Start scan : read scan report for search and remove routine

		private static void Quarantine_OnJobTaskStarted(object sender, JobTaskStartedEvent ev)
		{
			// Check if clean started. If not, try to find and log fields

			if(!QuarantineOperationStore.ContainsKey(ev.Job.ID))
			{
				AbstractDetection detection;

				// Tries to get the matching detection in memory
				if(DetectionStore.TryGetStoreDetection(ev.Job.DetectionID, out detection))
				{
					if(detection.IsPartiallyMemoryHeld)
					{
						var matchingExclusion = ExclusionPool.CheckExclusions(detection.Name, detection.Path);
						if(matchingExclusion != null)
						{
							QuarantineOperationStore.OperationSetUIStatus(ev.Job.ID, CheckStatus.Success);
							QuarantineOperationStore.OperationSetStatus(ev.Job.ID, OperationStatus.Success);

							rsLogger.Log($"Cleaning of {(detection.TargetType == DetectionTarget.File ? "file" : "registry")} ignored - matching exclusion found: {matchingExclusion.Content}");
							return;
						}
					}

					QuarantineOperationStore.OperationSetStatus(ev.Job.ID, OperationStatus.Pending);
					QuarantineOperationStore.StartOperation(ev.Job.ID, detection.ID);
					rsLogger.Log($"Cleaning of {(detection.TargetType == DetectionTarget.File ? "file" : "registry")} started{(detection.TargetType == DetectionTarget.File ? " on " + ev.Job.OriginPath + "\\" + ev.Job.OriginFile : "")}");
					return;
				}
			}

			// Other case use currently held detection
			// Case 2 : Thorough mode, already quarantined and caught by on-access. the hash won't work so we need to grab things nonetheless.
			// Case 1 : detection for detection started.
			if (QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation != null
				&& QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation.Detections.Count > 0)
			{
				var operationDetection = QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation.Detections.First();

				if (DetectionStore.TryGetStoreDetection(operationDetection.DetectionID, out var detection))
				{
					QuarantineOperationStore.OperationSetStatus(ev.Job.ID, OperationStatus.Pending);
					QuarantineOperationStore.StartOperation(ev.Job.ID, detection.ID);
					rsLogger.Log($"Cleaning of {(detection.TargetType == DetectionTarget.File ? "file" : "registry")} started {((detection.TargetType == DetectionTarget.File) ? " on " + ev.Job.OriginPath + "\\" + ev.Job.OriginFile : "")}");
				}
			}
		}

		/// <summary>
		/// Try and grab all needed informations from the item being cleaned
		/// </summary>
		private static void Quarantine_OnJobTaskUpdated(object sender, JobTaskUpdatedEvent ev)
		{
			var job = ev.Job;

			// Check operation status
			if (QuarantineOperationStore.ContainsKey(job.ID) && QuarantineOperationStore.Get(job.ID).Status == OperationStatus.Pending)
			{
				CheckStatus? status = null;
				// Is the operation complete or has it failed?
				switch (job.Status)
				{
					case JobStatus.None:
					case JobStatus.Pending:
					case JobStatus.Scanning:
					case JobStatus.Cleaning:
						break;
					case JobStatus.Failed:
						status = CheckStatus.Failed;
						break;
					case JobStatus.PartialSuccess:
						status = CheckStatus.Failed;
						break;
					case JobStatus.Success:
						status = CheckStatus.Success;
						break;
					default:
						Debugger.Halt();
						break;
				}
				
				// Job ended
				if (status.HasValue)
				{
					var store = QuarantineOperationStore.Get(job.ID);
					if (store.RealDetectionID != Guid.Empty)
					{
						DetectionStore.SetDetectionStatus(store.RealDetectionID, DetectionStatus.Ignored);
					}
				}
			}

			// Update progress
			if (QuarantineOperationStore.ContainsKey(ev.Job.ID))
			{
				if (ev.Total > -1)
				{
					QuarantineOperationStore.OperationSetFinished(ev.Job.ID);
					rsLogger.Log($"Detection cleaned ({(ev.Current + "/" + ev.Total)}) ");

					if (ev.ScanFlow == ScanFlowType.Thorough)
					{
						rsLogger.Log("Cleaning of files and regsitry items complete.");
					}
					else
					{
						rsLogger.Log("Cleaning of current detection complete.");
					}

					GC.Collect();
				}
			}
		}

		/// <summary>
		/// Finishes the cleaning operation of the item.
		/// If the detection was already found, sets its status.
		/// </summary>
		private static void Quarantine_OnJobTaskEnded(object sender, JobTaskEndedEvent ev)
		{
			var job = ev.Job;

			// Finish the job
			if (QuarantineOperationStore.ContainsKey(job.ID))
			{
				if (QuarantineOperationStore.Get(ev.Job.ID).Status == OperationStatus.Pending)
				{
					var uiStatus = job.Status == JobStatus.Success ? CheckStatus.Success : CheckStatus.Failed;
					QuarantineOperationStore.OperationSetUIStatus(job.ID, uiStatus);
					QuarantineOperationStore.OperationSetStatus(job.ID, OperationStatus.Success);
				}
			}

			// Progress message
			if (QuarantineOperationStore.ContainsKey(job.ID))
			{
				if (QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation != null &&
				    QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation.Detections.Count > 0)
				{
					var operationDetection = QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation.Detections.First();
					if (DetectionStore.TryGetStoreDetection(operationDetection.DetectionID, out var detection))
					{
						MonitorProcessHelper.RemoveWatchProcessFile(detection.Path + "\\" + detection.ValueName);
						QuarantineOperationStore.OperationSetFinished(job.ID);
						rsLogger.Log($"Detection {detection.Name} cleaned ({(ev.Current + "/" + ev.Total)}) ");
					}
				}
			}

			// Get director for real detection
			Guid director = Guid.Empty;
			if (QuarantineOperationStore.Get(ev.Job.ID) != null)
			{
				if (QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation != null &&
				    QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation.Detections.Count > 0)
				{
					// Detection owns operations so it will always match
					director = QuarantineOperationStore.Get(ev.Job.ID).CurrentOperation.Detections.First().DetectionID;
				}
			}

			// Get the potential detection id from detection store
			var detList = DetectionStore.GetStoreDetections();
			var listedDetection = detList.Find(d => d.ID == director);

			// Set success for detection to ignored when it succeeded, otherwise set partialfail for this
			// NOTE : if the detection is listed, set the status
			var status = ev.Job.Status == JobStatus.Success || ev.Job.Status == JobStatus.PartialSuccess
				? DetectionStatus.Ignored
				: DetectionStatus.PartialFail;
			if (listedDetection != null)
			{
				if (status == DetectionStatus.Ignored)
				{
					if (listedDetection.QuarantineID == Guid.Empty)
					{
						if (job.Id2 != Guid.Empty)
						{
							DetectionStore.SetDetectionStatus(director, status);
							listedDetection.QuarantineID = job.Id2;
						}
						else
						{
							DetectionStore.SetDetectionStatus(director, DetectionStatus.PartialFail);
						}
					}
					else
					{
						DetectionStore.SetDetectionStatus(director, status);
					}
				}
				else
				{
					DetectionStore.SetDetectionStatus(director, status);
				}
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Returns the current running version for simple version querying.
		/// </summary>
		private static string GetRunningVersion(QuarantineJob job)
		{
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		private static string FormatDescription(AbstractDetection detection)
		{
			var text = string.Join(Environment.NewLine + Environment.NewLine, new string[] {
			 detection.AdditionalInfo
			});

			var descriptionLines = new List<string>();
			var line = "";

			var charCount = 0;
			var maxLengthLine = 70;
			var maxLines = 5;
			var currentLines = 1;

			foreach (char c in text.Replace("\r\n", "\n"))
			{
				if (Environment.NewLine.Contains(c))
				{
					charCount = 0;
					descriptionLines.Add(line);
					line = "";
					currentLines += 1;

					if (currentLines >= maxLines)
					{
						break;
					}
				}
				else
				{
					charCount += 1;
					line += c;
				}

				if (charCount >= maxLengthLine)
				{
					charCount = 0;
					descriptionLines.Add(line);
					line = "";
					currentLines += 1;

					if (currentLines >= maxLines)
					{
						break;
					}
				}
			}

			if (line.Length > 0)
			{
				descriptionLines.Add(line);
			}

			return string.Join(Environment.NewLine, descriptionLines) + "..";
		}

		private static void LogDetection(AbstractDetection detection, bool isFlagged, string message, Func<Dictionary<string, string>> fieldFactory)
		{
		}

		#endregion
	}
}

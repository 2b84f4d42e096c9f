/*
 * Defines an internal, disposable handler around a scan session. Scan takes a scan type, a trigger
 * and an optional directory list and returns a string, and CurrentStatus also exposes a string.
 * GetScanDetectionResults hands detections back as a list of Detection facade records. The private
 * ScanSession_On methods take the arguments of session events, from start and stage through
 * progress, errors and detections to completion or cancel. Each instance keeps its own
 * _lastPercent and _disposed, while all instances share MaxProgress.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.CompilerServices;
using Reason.rsEngine.Utilities.DateAndTime;
using Reason.rsEngine.Updater.Cloud;
using Reason.rsEngine.rsEngineSvc.RPC.JSON;
using Reason.rsEngine.rsEngineSvc.RPC.JSON.Callbacks;
using Reason.rsEngine.rsEngineSvc.RPC.JSON.Responses;
using Reason.rsEngine.rsEngineSvc.Services.Scan.Facade;
using Reason.rsEngine.rsEngineSvc.Services.Scan.OnDemand;
using Reason.rsEngine.Scan;
using Reason.rsEngine.Scan.OnDemand;
using Reason.rsEngine.Scan.Quarantine;

internal class ScanSessionHandler : IDisposable
{
    #region Constructor

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ScanSessionHandler()
    {
    }

    #endregion Constructor

    #region Remote Methods

    /// <summary>
    /// Upper end of the progress scale. It is static readonly, so it is set once, to 100, in the
    /// static constructor and cannot change afterward.
    /// </summary>
    private static readonly int MaxProgress;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static ScanSessionHandler()
    {
        MaxProgress = 100;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal string Scan(ScanType scanType, ScanTrigger scanTrigger, List<string> directoryList = null)
    {
        return null;
    }

    internal string CurrentStatus
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return null;
        }
    }

    #region Scanning Detections and Errors

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanStarted(string scanType, bool scheduled)
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanStage(ScanSession.ScanStages scanStage)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanPause()
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanResume()
    {
    }
    /// <summary>
    /// Takes a percentage, a details text and a separate count of scanned items.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanProgress(int percent, string details, int scanned)
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanError(ScanSession.ScanErrors scanError, bool critical)
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanDetection(Reason.rsEngine.Scan.ScanDetections.ScanDetectionObject sdo)
    {
    }

    #endregion Scanning Detections and Errors

    #region Detection Operations

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal List<Detection> GetScanDetectionResults()
    {
        return null;
    }

    #endregion Detection Operations

    #region Scan Completion

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanCompleted()
    {
    }

    #endregion Scanning Completion

    #region Stop Scanning

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ScanSession_OnScanCancel() {}

    #endregion Stop Scanning

    #region Report Status

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LogStatus(string status) { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LogStage() { }

    #endregion Report Status

    #endregion Remote Methods

    #region IDisposable Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
    }

    /// <summary>
    /// Protected and virtual, so a subclass can override this overload of the dispose pattern to
    /// add its own cleanup.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void Dispose(bool disposing)
    {
    }
    #endregion IDisposable Methods

    private int _lastPercent;

    /// <summary>
    /// Dispose-pattern flag recording whether this instance has been disposed.
    /// </summary>
    private bool _disposed;
}

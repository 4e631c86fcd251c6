/*
 * A shared base for live MediaStreamSource subclasses. ReportLiveMediaOpened reports one stream
 * with zero duration and seeking off. SeekAsync completes at once at the requested time without
 * moving any data. Stream switching and diagnostics throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace CydaTra
{
    /// <summary>
    /// Основа живых источников для MediaElement (только Silverlight): без длительности, без перемотки,
    /// с одним потоком
    /// </summary>
    public abstract class LiveMediaStreamSource : MediaStreamSource
    {
        protected void ReportLiveMediaOpened(MediaStreamDescription description)
        {
            var sourceAttributes = new Dictionary<MediaSourceAttributesKeys, string>();
            sourceAttributes[MediaSourceAttributesKeys.Duration] = "0";
            sourceAttributes[MediaSourceAttributesKeys.CanSeek] = "false";
            ReportOpenMediaCompleted(sourceAttributes, new[] { description });
        }

        protected override void SeekAsync(long seekToTime)
        {
            // The pipeline waits for this report, so even a seek that does nothing must complete
            // it.
            ReportSeekCompleted(seekToTime);
        }

        protected override void SwitchMediaStreamAsync(MediaStreamDescription mediaStreamDescription)
        {
            throw new NotSupportedException();
        }

        protected override void GetDiagnosticAsync(MediaStreamSourceDiagnosticKind diagnosticKind)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Delegate that reports progress for an ID, with the callback receiving a bool outcome.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

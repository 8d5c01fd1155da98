/*
 * Shows SDK use through four independent examples that Main runs in order, each loading
 * snapshot.nlz with its own SDK. Each disposes its snapshot through using and leaves its SDK to
 * the finalizer. An exception in one example, such as a missing file, stops the examples after it.
 */
using System;
using OBRONEX;

class Examples
{
    static void Main()
    {
        var examples = new Examples();
        examples.GetMetadata(); examples.ExportAcousticImage(); examples.CalculateMaxSPL(); examples.CalculateLeakSize();
    }

    void GetMetadata()
    {
        SDK sdk = new SDK();
        using Snapshot snapshot = sdk.LoadSnapshot("snapshot.nlz");

        Console.WriteLine($"Created at: {snapshot.CreatedLocal}");
        Console.WriteLine($"Label: {snapshot.Label}");
        Console.WriteLine($"Currency: {snapshot.Currency}");
        Console.WriteLine($"Camera filter mode: {snapshot.CameraMode}");
    }

    void ExportAcousticImage()
    {
        SDK sdk = new SDK();
        using Snapshot snapshot = sdk.LoadSnapshot("snapshot.nlz");

        using System.Drawing.Image image = snapshot.BlendedImageAtTime(TimeSpan.FromTicks(0));

        image.Save("acousticImage.png");
    }

    void CalculateMaxSPL()
    {
        SDK sdk = new SDK();
        using Snapshot snapshot = sdk.LoadSnapshot("snapshot.nlz");

        // Zero ticks asks for the value at the start of the recording.
        float splValue = snapshot.MaxSplValue(TimeSpan.FromTicks(0));

        Console.WriteLine($"Max. SPL of snapshot: {splValue}");
    }

    void CalculateLeakSize()
    {
        var sdk = new SDK();
        using var snapshot = sdk.LoadSnapshot("snapshot.nlz");

        // The full Duration is passed as the interval to every leak query below.
        var interval = snapshot.Duration;

        // Only a LeakSnapshot exposes leak figures; any other snapshot type prints nothing here.
        if (snapshot is LeakSnapshot leakSnapshot)
        {
            Console.WriteLine($"Leak detected: {leakSnapshot.LeakDetected(interval)}");
            Console.WriteLine($"Leak size: {leakSnapshot.LeakSizeLpmin(interval)}");
            Console.WriteLine($"Specific power: {leakSnapshot.SpecificPower()}");
        }
    }
}

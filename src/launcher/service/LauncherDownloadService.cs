/*
 * Streams an HTTP download straight to a file and reports whole-number percentages when the server
 * sends a content length.
 */
namespace launcher.service;

public class LauncherDownloadService
{
    const int BufferSize = 81920;
    
    /// <summary>
    /// Download file safely into temporary zip.
    /// </summary>
    public async Task DownloadFile(
        string downloadUrl,
        string destinationPath,
        Action<int>? onProgress = null)
    {
        // Creates the target's parent folder first, because FileMode.Create does not create
        // missing directories.
        Directory.CreateDirectory(Path.GetDirectoryName(destinationPath)!);

        using var client = new HttpClient();

        using var response = await client.GetAsync(
            downloadUrl,
            HttpCompletionOption.ResponseHeadersRead);

        // A non-success status throws here, and the caller's catch reports it as a failed
        // download.
        response.EnsureSuccessStatusCode();

        long? totalBytes = response.Content.Headers.ContentLength;

        using var input = await response.Content.ReadAsStreamAsync();

        using var output = new FileStream(
            destinationPath,
            FileMode.Create,
            FileAccess.Write,
            FileShare.None,
            bufferSize: BufferSize,
            useAsync: true);

        var buffer = new byte[BufferSize];

        long totalRead = 0;
        int lastProgress = -1;

        int bytesRead;
        while ((bytesRead = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
        {
            await output.WriteAsync(buffer, 0, bytesRead);

            totalRead += bytesRead;

            // Without a Content-Length header, no progress is reported at all.
            if (totalBytes.HasValue)
            {
                // For example, 40,960 bytes read of 81,920 gives 50. The callback fires only when
                // the integer percentage changes.
                int progress = (int)((totalRead * 100) / totalBytes.Value);

                if (progress != lastProgress)
                {
                    lastProgress = progress;
                    onProgress?.Invoke(progress);
                }
            }
        }
    }
}

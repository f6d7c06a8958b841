// Written from their callers (in no part): the schedule's import and export of files picked by the user
// (MisaViar's Import/Export commands and LoadFile) over the storage's stream import and export
// (309's MisaViaStorage.ImportAsync/ExportAsync).
using System;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>Whether a <see cref="CalendarStorageProvider"/> reads its stream into the storage or writes the storage to it.</summary>
    internal enum FileOperationMode
    {
        Read,
        Write,
    }

    /// <summary>A named file stream in one of the storage's formats, to read into (or write from) a scheduler's storage.</summary>
    internal class CalendarStorageProvider
    {
        public CalendarStorageProvider(string name, Stream stream, FileOperationMode mode, FileFormatEnum format)
        {
            Name = name;
            Stream = stream;
            Mode = mode;
            Format = format;
        }

        public string Name { get; private set; }
        public Stream Stream { get; private set; }
        public FileOperationMode Mode { get; private set; }
        public FileFormatEnum Format { get; private set; }

        /// <summary>Reads the stream into the storage or writes the storage to it, then closes the stream.</summary>
        public async Task ApplyAsync(MisaViaStorage storage)
        {
            using (Stream)
            {
                if (Mode == FileOperationMode.Read)
                    await storage.ImportAsync(Stream, Format);
                else
                    await storage.ExportAsync(Stream, Format);
            }
        }
    }

    internal static class MisaViaStorageFileExtensions
    {
        /// <summary>Imports the appointments of an iCalendar file.</summary>
        public static async Task ImportICalendarAsync(this MisaViaStorage storage, StorageFile file)
        {
            using (var stream = await file.OpenStreamForReadAsync())
            {
                await storage.ImportAsync(stream, FileFormatEnum.iCal);
            }
        }

        /// <summary>Writes all the storage's appointments to an iCalendar file, replacing its content.</summary>
        public static async Task ExportICalendarAsync(this MisaViaStorage storage, StorageFile file)
        {
            using (var stream = await file.OpenStreamForWriteAsync())
            {
                stream.SetLength(0);
                await storage.ExportAsync(stream, FileFormatEnum.iCal);
            }
        }

        /// <summary>Writes the appointments of one appointment storage to an iCalendar file, replacing its content.</summary>
        public static async Task ExportICalendarAsync(this MisaViaStorage storage, IAppointmentStorage appointments, StorageFile file)
        {
            using (var stream = await file.OpenStreamForWriteAsync())
            {
                stream.SetLength(0);
                await storage.ExportAsync(stream, appointments.Appointments, FileFormatEnum.iCal);
            }
        }
    }

    public partial class MisaViar
    {
        /// <summary>
        /// Reads (or writes) the provider's file into the scheduler's storage; the storage keeps its
        /// attachment to the control, so the views follow the imported appointments.
        /// </summary>
        private async void AttachToStorage(CalendarStorageProvider provider)
        {
            await provider.ApplyAsync(_dataStorage);
        }
    }
}

using DirectShowLib;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace WDMCapture
{
    /// <summary>
    /// Создание изображения из потока
    /// </summary>
    class ImageGrabber : ISampleGrabberCB
    {
        #region Поля и свойства

        /// <summary>
        /// Флаг ожидания буфера
        /// </summary>
        private bool WaitingForBuffer;

        /// <summary>
        /// Буфер для хранения данных для создания места под изображение
        /// </summary>
        private IntPtr Buffer = IntPtr.Zero;

        /// <summary>
        /// Длина строки изображения в байтах
        /// </summary>
        public int Stride { get; set; }

        /// <summary>
        /// Ширина изображения
        /// </summary>
        public int ImageWidth { get; set; }

        /// <summary>
        /// Высота изображения
        /// </summary>
        public int ImageHeight { get; set; }

        /// <summary>
        /// Событие, сигнализирующее о создании буфера
        /// </summary>
        private readonly ManualResetEvent BufferIsReady = new ManualResetEvent(false);

        #endregion

        /// <summary>
        /// Конструктор обработчика изображения для потока
        /// </summary>
        /// <param name="stride">Длина строки изображения в байтах</param>
        /// <param name="imageWidth">Ширина изображения</param>
        /// <param name="imageHeight">Высота изображения</param>
        public ImageGrabber(int stride, int imageWidth, int imageHeight)
        {
            Stride = stride;
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
        }

        /// <summary>
        /// Создание изображения из образца на основе копированного буфера
        /// </summary>
        /// <returns>Возвращает снимок с веб-камеры в формате изображения</returns>
        public Image GetImage()
        {
            //обеспечение выполнения потока, запросившего буфер до его завершения полного собития
            //в данном случае до копирования буфера
            BufferIsReady.Reset();

            //создание буфера
            Buffer = Marshal.AllocCoTaskMem(Math.Abs(Stride) * ImageHeight);

            // The buffer must exist before WaitingForBuffer is raised, because BufferCB copies
            // into it as soon as the flag is seen.
            try
            {
                // запуск ISampleGrabberCB.BufferCB которое сохраняет данные.
                WaitingForBuffer = true;

                //ожидание 9 секунд для создания изображения
                if (!BufferIsReady.WaitOne(9000, false))
                {
                    // If no frame arrives within 9000 ms, the catch below lowers the request flag
                    // and frees the buffer before the exception leaves the method.
                    throw new Exception("Истекло время ожидания. Проверьте подключение устройства");
                }
            }
            catch
            {
                //перехват произошедшей ошибки при создании буфера
                // The request is withdrawn first, so no later frame is copied into the freed buffer.
                WaitingForBuffer = false;
                FreeBuffer();

                // A bare throw rethrows the original exception after cleanup, so the caller sees
                // the timeout message.
                throw;
            }

            //создание изображения для отдачи на основе созданного буфера
            Image img = new Bitmap(ImageWidth, ImageHeight, Stride,
                       PixelFormat.Format24bppRgb, Buffer);

            //изображение, выведенное на PictureBox, повернуто на 180°. Исправление этой ошибки.
            img.RotateFlip(RotateFlipType.Rotate180FlipX);

            // The bitmap reads its pixels straight from Buffer, so the buffer must stay allocated
            // until the image is disposed. FreeBuffer belongs after that point.
            return img;
        }

        /// <summary>
        /// Высвобождение буфера
        /// </summary>
        public void FreeBuffer()
        {
            // This also runs after a timeout, and Buffer is reset so that a stale pointer is not
            // kept.
            Marshal.FreeCoTaskMem(Buffer);
            Buffer = IntPtr.Zero;
        }


        /// <summary>
        /// Функция вызывается, когда изображение снимается с видеопотока
        /// </summary>
        /// <returns>Функция возвращает S_OK</returns>
        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            // Frame data is taken only through BufferCB. Here the sample's COM reference is
            // released and S_OK is returned.
            Marshal.ReleaseComObject(pSample);
            return 0;
        }

        /// <summary>
        /// Копирование буфера. Оно происходит после сделанного запроса на снимок
        /// в "GetImage()" который уже адресуется к уже скопированному буферу для отображения изображения
        /// </summary>
        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            // This runs on the capture graph's thread. Only the first frame after a GetImage
            // request is copied.
            if (WaitingForBuffer)
            {
                // The flag is cleared before the copy, so later frames cannot overwrite the buffer
                // while it is being read.
                WaitingForBuffer = false;
                                
                //копирование памяти
                CopyMemory(Buffer, pBuffer, BufferLen);

                // Set is called only after the copy is complete, which releases the wait in
                // GetImage.
                BufferIsReady.Set();
            }

            // S_OK keeps the stream running whether or not a frame was taken.
            return 0;
        }

        /// <summary>
        /// Функция копирует системную память в буфер размером Length (в байтах) начиная с адреса Source в 
        /// Destination.
        /// Перемещает блок памяти из одного места в другое. Источник и адрес назначения может перекрываться.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void CopyMemory(IntPtr Destination,IntPtr Source,
                                               [MarshalAs(UnmanagedType.U4)] int Length);

    }
}

using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Shared.Extensions;
using TORMETO.Shared.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes
{
    /// <summary>
    /// Base for writes whose data must be passed in; the data is stored in Data and then the
    /// request task is started.
    /// </summary>
    public abstract class BaseWriteRequest<TData> : BaseRequest<TData>
    {
        public BleRequestConfig RequestConfig { get; set; }

        /// <summary>
        /// Hides the base Data, so ExecuteRequest in derived classes reads the value set by
        /// GetRequestTask(TData).
        /// </summary>
        protected new TData Data { get; private set; }

        public BaseWriteRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
            RequestConfig = requestConfig;
        }

        /// <summary>
        /// Method is hidden because we want to make data required by using the method.
        /// </summary>
        private new Task<TData> GetRequestTask()
        {
            return base.GetRequestTask();
        }

        /// <summary>
        /// Method is hidden because we want to make data required by using the method.
        /// </summary>
        private new Task<TData> GetRequestTask(CancellationToken cancellationToken)
        {
            return base.GetRequestTask(cancellationToken);
        }

        public Task<TData> GetRequestTask(TData data)
        {
            // Data is set before the task starts, so ExecuteRequest sees this call's value.
            Data = data;

            return GetRequestTask();
        }

        public Task<TData> GetRequestTask(TData data, CancellationToken cancellationToken)
        {
            Data = data;

            return GetRequestTask(cancellationToken);
        }

        /// <summary>
        /// Frame layout: 2-byte index, 2-byte offset, then 4-byte value, all little-endian; 8 bytes
        /// in total.
        /// </summary>
        protected virtual byte[] ParseDataToBytes(short index, short offset, int data)
        {
            List<byte> dataToWrite = new List<byte>();

            byte[] indexBytes = System.BitConverter.GetBytes(index);
            byte[] offsetBytes = System.BitConverter.GetBytes(offset);

            byte[] dataBytes = System.BitConverter.GetBytes(data);

            // Each field is reversed only on big-endian hosts, so the bytes are little-endian on
            // every platform.
            indexBytes.ReverseIfBigEndian();
            offsetBytes.ReverseIfBigEndian();
            dataBytes.ReverseIfBigEndian();

            dataToWrite.AddRange(indexBytes);
            dataToWrite.AddRange(offsetBytes);
            dataToWrite.AddRange(dataBytes);

            return dataToWrite.ToArray();
        }

        /// <summary>
        /// Same 8-byte frame, with the value sent as a 4-byte IEEE float.
        /// </summary>
        protected virtual byte[] ParseDataToBytes(short index, short offset, float data)
        {
            List<byte> dataToWrite = new List<byte>();

            byte[] indexBytes = System.BitConverter.GetBytes(index);
            byte[] offsetBytes = System.BitConverter.GetBytes(offset);

            // sends the bytes as float to the device, the (0 or 1) at the end inidicates
            // if the value we are trying to send is analog or digital (with an extra 2 we can send the opposite)
            byte[] dataBytes = System.BitConverter.GetBytes(data);

            indexBytes.ReverseIfBigEndian();
            offsetBytes.ReverseIfBigEndian();
            dataBytes.ReverseIfBigEndian();

            dataToWrite.AddRange(indexBytes);
            dataToWrite.AddRange(offsetBytes);
            dataToWrite.AddRange(dataBytes);

            return dataToWrite.ToArray();
        }
    }
}

// Stand-in for the in-app store package (UnityEngine.Purchasing.Security): accepts only receipts the stand-in store issued.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    // A stand-in holds no store key.
    public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
    public static class AppleTangle { public static byte[] Data() => new byte[0]; }

    public class CrossPlatformValidator
    {
        readonly string bundleId;
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { bundleId = appBundleId; }

        /// <summary>Returns the receipt's purchase if this store issued it for this bundle; otherwise throws IAPSecurityException.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            var r = UnityPurchasing.Find(receipt);
            if (r == null) throw new IAPSecurityException("Receipt was not issued by this store.");
            if (r.bundleId != bundleId) throw new IAPSecurityException("Receipt is for another bundle.");
            return new IPurchaseReceipt[] { r };
        }
    }
}

using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Banks
{
    public static class bank_operations
    {
        /** @brief Restricts deserialization to the types of the BankInfo List.
         **/
        private sealed class BankTypeBinder : SerializationBinder
        {
            /// <summary>
            /// Every type reachable from a saved List&lt;BankInfo&gt; must be listed here,
            /// including the array types the lists store internally and both enums; adding a field
            /// of a new type to BankInfo or BankService means adding that type here too, or loading
            /// fails.
            /// </summary>
            private static readonly HashSet<Type> allowedTypes = new HashSet<Type>
            {
                typeof(List<BankInfo>),
                typeof(BankInfo),
                typeof(BankInfo[]),
                typeof(List<BankService>),
                typeof(BankService),
                typeof(BankService[]),
                typeof(BankService.BankServiceType),
                typeof(BankService.BankServiceMode)
            };

            /// <summary>
            /// Called for every type named in the stream, including nested generic arguments, so
            /// any type not in the set stops deserialization before an object of it is built.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                // Type.GetType returns null for a name it cannot resolve; that case is rejected
                // the same way as a type outside the set.
                if (type == null || !allowedTypes.Contains(type))
                {
                    throw new SerializationException("Unexpected type in bank list: " + typeName);
                }
                return type;
            }
        }

        /** @brief The Method loads the BankInfo List of a given filename from the hard
         * drive, and gives it back as return value.
         * @param filename Filename of the List 
         * @return BankInfo List
         **/
        public static List<BankInfo> LoadBanks(string filename)
        {
            //Pruefung, ob Datai existiert
            FileStream fs = null;
             
            // A missing file yields null rather than an empty list, so callers must check for
            // null.
            if (false == System.IO.File.Exists(filename))
            {
                return null;
            }

            try
            {
                BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new BankTypeBinder();
                fs = new System.IO.FileStream(filename, System.IO.FileMode.Open);
                List<BankInfo> tmpdata = (List<BankInfo>)bf.Deserialize(fs);
                fs.Close();
                return tmpdata;
            }

            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        /** @brief The Method saves the given BankInfo List to the harddrive with
         * the given filename
         * @param banks List of BankInfos
         **/
        public static void SaveBanks(List<BankInfo> banks, string filename)
        {
            FileStream ds = null;
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The list is written to a temporary file that replaces the old one only once it
                // is complete, so a failed Serialize leaves the saved list as it was.
                ds = new FileStream(filename + ".tmp", FileMode.Create);
                bf.Serialize(ds, banks);
                ds.Close();
                File.Move(filename + ".tmp", filename, true);
            
            }
            catch (Exception ex)
            {
                // Errors are printed and passed on, so the caller knows that saving failed.
                Console.WriteLine(ex.Message);
                throw;
            }
            finally
            {
                if (ds != null) ds.Close();
            }
        }
    }

    /** @brief Represents a Bank, containing it's information:
     * - Name
     * - Information about the location of the Bank
     * - List of the available Services of the Bank
     */
    [Serializable]
    public class BankInfo
    {
        public int bankId;
        public string bic;
        public string bankName;
        public string location;
        public int zipcode;
        public string city;

        public List<BankService> services;
    }

    /** @brief Represents a BankService, containing:
     * - Type of Service (i.e. HBCI)
     * - Mode of Service (i.e. HBCI2.2, PINTAN)
     * - IP Adress of the Service
     */
    [Serializable]
    public class BankService
    {
        public enum BankServiceType
        {
            HBCI = 0
        }

        public enum BankServiceMode
        {
            PINTAN = 0,
            RDH1,
            RDH2,
            RDH3,
            RDH5,
            DDV,
            UNKNOWN
        }

        public BankServiceType type;
        public BankServiceMode mode;   //HBCI, PINTAN, RDH, whatever ...
        public string address;
        public string version; 
    }
}

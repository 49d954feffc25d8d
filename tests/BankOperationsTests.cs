/*
 * These xUnit tests check how bank_operations.SaveBanks and LoadBanks behave on real files in a
 * temporary directory. One test saves two banks and expects them, with their services, to load
 * back. Other tests expect null for a missing file and a SerializationException for a file holding
 * another type. A last test expects a save that fails during serialization to print the offending
 * type, throw, and leave the earlier saved list readable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Banks;
using Xunit;

public class BankOperationsTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own empty directory, which
    /// Dispose deletes recursively.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void SavedBanksLoadBackWithTheirServices()
    {
        string file = Path.Combine(dir, "banks.dat");
        // The type is left unset, yet the assertion below expects HBCI after loading.
        var service = new BankService { mode = BankService.BankServiceMode.RDH2, address = "hbci.example.org", version = "300" };
        bank_operations.SaveBanks(new List<BankInfo>
        {
            new BankInfo { bankId = 1, bic = "BANKDEFF", bankName = "First", location = "Main St 1", zipcode = 10115, city = "Berlin", services = new List<BankService> { service } },
            new BankInfo { bankId = 2, bankName = "Second", services = new List<BankService>() }
        }, file);

        List<BankInfo> banks = bank_operations.LoadBanks(file);

        Assert.Equal(2, banks.Count);
        Assert.Equal(new object[] { 1, "BANKDEFF", "First", "Main St 1", 10115, "Berlin" },
            new object[] { banks[0].bankId, banks[0].bic, banks[0].bankName, banks[0].location, banks[0].zipcode, banks[0].city });
        BankService loaded = Assert.Single(banks[0].services);
        Assert.Equal((BankService.BankServiceType.HBCI, BankService.BankServiceMode.RDH2, "hbci.example.org", "300"),
            (loaded.type, loaded.mode, loaded.address, loaded.version));
        Assert.Equal("Second", banks[1].bankName);
        Assert.Empty(banks[1].services);
    }

    [Fact]
    public void MissingFileLoadsAsNull()
    {
        Assert.Null(bank_operations.LoadBanks(Path.Combine(dir, "none.dat")));
    }

    [Fact]
    public void FileOfAForeignTypeIsRefused()
    {
        string file = Path.Combine(dir, "strings.dat");
        using (FileStream fs = File.Create(file))
        {
            // This writes valid BinaryFormatter data of the wrong root type, so only the type
            // check can reject it.
            new BinaryFormatter().Serialize(fs, new List<string> { "x" });
        }

        var ex = Assert.Throws<SerializationException>(() => bank_operations.LoadBanks(file));
        Assert.StartsWith("Unexpected type in bank list: ", ex.Message);
    }

    // Not [Serializable], so BinaryFormatter cannot write it.
    private class UnsavableBank : BankInfo { }

    [Fact]
    public void FailedSavePrintsAndThrowsAndKeepsTheSavedList()
    {
        string file = Path.Combine(dir, "banks.dat");
        // The successful save comes first so there is an earlier file to check after the failed
        // save.
        bank_operations.SaveBanks(new List<BankInfo> { new BankInfo { bankName = "Kept" } }, file);
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to check what the failing SaveBanks prints.
        Console.SetOut(output);
        try
        {
            Assert.Throws<SerializationException>(() =>
                bank_operations.SaveBanks(new List<BankInfo> { new UnsavableBank() }, file));
        }
        finally
        {
            // Restoring in finally keeps the console redirected for no longer than this test, even
            // when the assertion throws.
            Console.SetOut(console);
        }
        Assert.Contains("UnsavableBank", output.ToString());
        // After the failed save, the file still loads with the single bank named "Kept".
        Assert.Equal("Kept", Assert.Single(bank_operations.LoadBanks(file)).bankName);
    }
}

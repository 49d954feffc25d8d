/*
 * Both calls use the same path, so the printed list is whatever survives a save and load round
 * trip, not the in-memory list. Each bank prints on one line, and each of its services prints on
 * an indented line below it.
 */
using System;
using System.Collections.Generic;
using Banks;

// Saves a small bank list to the file named by the first argument, loads it back and prints it.
var banks = new List<BankInfo>
{
    new BankInfo
    {
        bankId = 1, bic = "EXAMDEFF", bankName = "Example Bank", location = "Main St 1", zipcode = 10115, city = "Berlin",
        services = new List<BankService>
        {
            new BankService { type = BankService.BankServiceType.HBCI, mode = BankService.BankServiceMode.PINTAN, address = "hbci.example.org", version = "300" }
        }
    },
    new BankInfo { bankId = 2, bic = "SAMPDEFF", bankName = "Sample Savings", zipcode = 80331, city = "Munich", services = new List<BankService>() }
};

// The program needs a file path as its first argument, because args[0] is read here and again for
// loading.
bank_operations.SaveBanks(banks, args[0]);
foreach (BankInfo bank in bank_operations.LoadBanks(args[0]))
{
    Console.WriteLine($"{bank.bankId} {bank.bankName} ({bank.bic}), {bank.zipcode} {bank.city}");
    // A loaded bank with an empty services list prints only its own line.
    foreach (BankService service in bank.services)
    {
        Console.WriteLine($"  {service.type} {service.mode} {service.address} {service.version}");
    }
}

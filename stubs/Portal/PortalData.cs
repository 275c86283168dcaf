// Stand-in for the housing portal's app_hint.php API: the portal's data (seeded from seed.json, changed in memory).
using System.Text.Json.Serialization;

namespace Portal;

// Field names are the portal's JSON keys, so rows are sent as they are stored.
public sealed class Street { public int id; public string name; }
public sealed class House { public int id, street; public string name; }
public sealed class Row { public string label, value; }
public sealed class Company { public string code, name; public List<Row> info = new(); }
public sealed class Debt { public string period, serv, serv_name; public decimal summ, fine; }
public sealed class Contract { public string serv, serv_name, org, org_name, dogovor; public decimal summ, fine; }
public sealed class Charge { public string period, servname, unit; public decimal price, summ, volume; }
public sealed class Pay { public string flsk, pay_id, date, period, org, serv; public decimal summ, fine; public int doc_id; }
public sealed class PayDebt { public string period, serv, serv_name, org, org_name, dogovor, uk_name; public decimal summ, fine; }

public sealed class Meter
{
    public string status, serv, counter_number, counter_id, install_place, install_date, check_date, model_name,
        sender_name, org_name, current_period_1, last_date, sort, crc;
    public decimal volume, counter, max_val, min_val;
    public int type;
}

public sealed class Flat
{
    public int id, house;
    public string name, pass, address, city, flsk, uk;
    public List<Debt> debts = new();
    public List<Contract> contracts = new();
    public List<Charge> charges = new();
    public List<Pay> pays = new();
    public List<Meter> meters = new();
}

public sealed class Account { public string login, pass, key, name, mail; public List<int> flats = new(); }

/// <summary>A meter reading the portal accepted (setcounter).</summary>
public sealed class Reading { public int flat, num; public string login, counter_id; public decimal volume, counter; public DateTime at; }

/// <summary>A payment link the portal issued (mkpay).</summary>
public sealed class PayLink { public int flat; public string login, payid, link, period, ext, optype; public decimal sum; public DateTime at; }

public sealed class Token { public string token, login; public DateTime expires; }

/// <summary>Everything the portal knows. The server locks this object while it handles a request.</summary>
public sealed class PortalData
{
    public List<Street> streets = new();
    public List<House> houses = new();
    public List<Flat> flats = new();
    public List<Company> companies = new();
    public List<Account> accounts = new();

    [JsonIgnore] public Dictionary<string, Token> Tokens = new();
    [JsonIgnore] public List<Reading> Readings = new();
    [JsonIgnore] public List<PayLink> PayLinks = new();
    /// <summary>Lifetime of new tokens (the app treats a token with 5 minutes or less left as expired).</summary>
    [JsonIgnore] public int TokenLifetimeSeconds = 3600;
    /// <summary>Added to the real clock; tests move it forward to expire tokens.</summary>
    [JsonIgnore] public TimeSpan ClockOffset = TimeSpan.Zero;
    [JsonIgnore] public DateTime Now => DateTime.UtcNow + ClockOffset;

    public Account Account(string login) => accounts.FirstOrDefault(a => a.login == login);
    public Flat Flat(int id) => flats.FirstOrDefault(f => f.id == id);
    public Company CompanyOf(Flat f) => companies.FirstOrDefault(c => c.name == f.uk) ?? new Company { name = f.uk };

    /// <summary>The rows of the paydebt call: debts by period, then the direct contracts (period 999999).</summary>
    public List<PayDebt> PayDebts(Flat f)
    {
        var c = CompanyOf(f);
        return f.debts.Select(d => new PayDebt { period = d.period, serv = d.serv, serv_name = d.serv_name, org = c.code, org_name = c.name, dogovor = "", uk_name = f.uk, summ = d.summ, fine = d.fine })
            .Concat(f.contracts.Select(d => new PayDebt { period = "999999", serv = d.serv, serv_name = d.serv_name, org = d.org, org_name = d.org_name, dogovor = d.dogovor, uk_name = f.uk, summ = d.summ, fine = d.fine }))
            .ToList();
    }
}

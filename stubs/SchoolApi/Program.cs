// Stand-in for the school's web API, which can't be had here. It answers the app's paths from
// seed.json, kept in memory with what the admin pages send added. Replies are a JSON string, as
// an ASP.NET Web API action that returns a string gives: fields joined by "-!!-", each record
// followed by "+##+". Requests may come in proxy form (GET http://host/path): the path decides.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Http.Features;

var app = WebApplication.CreateBuilder(args).Build();
// Routes match the path as it was sent: a proxy-form target's path comes decoded, %2F included.
app.Use((context, next) =>
{
    context.Request.Path = PathString.FromUriComponent(RawPath(context));
    return next(context);
});
app.UseRouting();
var school = JsonSerializer.Deserialize<School>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
var replyJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

IResult Reply(string text) => Results.Json(text, replyJson);
IResult Records(IEnumerable<string[]> records) => Reply(string.Concat(records.Select(fields => string.Join("-!!-", fields) + "+##+")));
Student? Find(string id) => school.Students.FirstOrDefault(student => student.Id == id);
string Now() => DateTime.Now.ToString("dd-MMM-yyyy HH:mm", CultureInfo.InvariantCulture);

static string RawPath(HttpContext context) =>
    new Uri(new Uri("http://localhost"), context.Features.Get<IHttpRequestFeature>()!.RawTarget).AbsolutePath;

// The path's last segments, each unescaped once, as the app escaped them.
static string[] Values(HttpContext context, int count)
{
    var segments = RawPath(context).TrimEnd('/').Split('/');
    return segments.Skip(segments.Length - count).Select(Uri.UnescapeDataString).ToArray();
}

// The lessons of the student's class on a dd-MMM-yyyy date.
IEnumerable<string[]> Lessons(List<Lesson> lessons, HttpContext context)
{
    var values = Values(context, 2);
    var student = Find(values[0]);
    if (student == null || !DateTime.TryParseExact(values[1], "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
        return [];
    return lessons.Where(lesson => lesson.Class == student.Class && lesson.Date == date.ToString("yyyy-MM-dd"))
        .Select(lesson => new[] { lesson.Period, lesson.Subject, lesson.Text });
}

app.MapGet("/api/School/GetStudentByIdNo/{id}/{password}", (HttpContext context) =>
{
    var values = Values(context, 2);
    var student = Find(values[0]);
    return Reply(student != null && student.Password == values[1] ? string.Join("-!!-", student.Id, student.Name, student.Class) : "-!!--!!-");
});

app.MapGet("/api/School/GetAdminInfo/{user}/{password}", (HttpContext context) =>
{
    var values = Values(context, 2);
    return Reply(school.Admins.FirstOrDefault(admin => admin.User == values[0] && admin.Password == values[1])?.Name ?? "");
});

app.MapGet("/api/SELLEVOCylenex/GetNoticeInformation", () =>
{
    lock (school) return Records(school.Notices.Select(notice => new[] { notice.Date, notice.Title, notice.Text }));
});

app.MapGet("/api/SELLEVOCylenex/GetClassTimeTable/{id}", (HttpContext context) =>
    Records(Find(Values(context, 1)[0]) is Student student && school.TimeTables.TryGetValue(student.Class, out var table) ? table : []));

app.MapGet("/api/TorvoDex/GetAcademicCalendar", () => Records(school.Calendar.Select(item => new[] { item.Text, item.Date })));

app.MapGet("/api/SELLEVOCylenex/GetClassWork/{id}/{date}", (HttpContext context) => Records(Lessons(school.ClassWork, context)));

app.MapGet("/api/School/GetHomeWork/{id}/{date}", (HttpContext context) => Records(Lessons(school.HomeWork, context)));

app.MapGet("/api/SELLEVOCylenex/GetContactDetails", () => Records(school.Contacts.Select(contact => new[] { contact.Name, contact.Number })));

app.MapGet("/api/SELLEVOCylenex/GetDirectMessage/{id}", (HttpContext context) =>
{
    var id = Values(context, 1)[0];
    lock (school) return Records(school.DirectMessages.Where(message => message.Student == id).Select(message => new[] { message.Text, message.Time }));
});

app.MapGet("/api/SELLEVOCylenex/GetGroupMessage", () =>
{
    lock (school) return Records(school.GroupMessages.Select(message => new[] { message.Text, message.Time }));
});

app.MapGet("/api/SELLEVOCylenex/getPhotoGallery", () => Records(school.Photos.Select(photo => new[] { photo.Title, photo.Date, photo.ImageUrl })));

app.MapGet("/api/SELLEVOCylenex/GetStudentInformation/{id}", (HttpContext context) =>
{
    var student = Find(Values(context, 1)[0]);
    return Records(student == null ? [] : [[student.Id, student.Name, student.Class, student.Father, student.Address, student.Contact, student.Mother, student.BirthDate]]);
});

app.MapGet("/api/TorvoDex/GetStudentList/allstudents/allstudents", () =>
    Records(school.Students.Select(student => new[] { student.Id, student.Name, student.Class, student.Contact })));

app.MapGet("/api/SELLEVOCylenex/SendNotice/{title}/{text}", (HttpContext context) =>
{
    var values = Values(context, 2);
    lock (school) school.Notices.Add(new Notice(DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture), values[0], values[1]));
    return Reply("1");
});

app.MapGet("/api/SELLEVOCylenex/SendDirectMessage/{id}/{message}", (HttpContext context) =>
{
    var values = Values(context, 2);
    if (Find(values[0]) == null)
        return Reply("0");
    lock (school) school.DirectMessages.Add(new Message(values[0], values[1], Now()));
    return Reply("1");
});

app.MapGet("/api/SELLEVOCylenex/SendGroupMessage/{message}", (HttpContext context) =>
{
    var text = Values(context, 1)[0];
    lock (school) school.GroupMessages.Add(new Message("", text, Now()));
    return Reply("1");
});

app.Run();

record Student(string Id, string Password, string Name, string Class, string Father, string Mother, string Address, string Contact, string BirthDate);
record Admin(string User, string Password, string Name);
record Notice(string Date, string Title, string Text);
record CalendarItem(string Text, string Date);
record Lesson(string Class, string Date, string Period, string Subject, string Text);
record Contact(string Name, string Number);
record Message(string Student, string Text, string Time);
record Photo(string Title, string Date, string ImageUrl);
record School(List<Student> Students, List<Admin> Admins, List<Notice> Notices, Dictionary<string, List<string[]>> TimeTables,
    List<CalendarItem> Calendar, List<Lesson> ClassWork, List<Lesson> HomeWork, List<Contact> Contacts,
    List<Message> DirectMessages, List<Message> GroupMessages, List<Photo> Photos);

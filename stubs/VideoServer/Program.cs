// Stand-in for the video site's web API: serves the classifications, users, videos and comments of
// data.json beside it as JSON on loopback (--urls, default http://localhost:5080). It filters, orders
// and pages for real; an unknown id answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web);
var app = WebApplication.Create(args);
if (app.Configuration["urls"] == null) app.Urls.Add("http://localhost:5080");

User FindUser(string id) => data.Users.FirstOrDefault(u => u.Id == id);
Video FindVideo(string id) => data.Videos.FirstOrDefault(v => v.Id == id);
object Show(Video v) => new { v.Id, v.Title, User = FindUser(v.User), v.Play, v.Plays, v.Date };
IResult Paged<T>(IEnumerable<T> items, int page, int size, Func<T, object> show) => Results.Ok(items.Skip((page - 1) * size).Take(size).Select(show));
IEnumerable<Video> Newest(Func<Video, bool> filter) => data.Videos.Where(filter).OrderByDescending(v => v.Date);

// type: Elite the featured videos, Hot the most played first, All the newest first.
app.MapGet("/classifications/{id}/videos", (string id, string type, int page, int size) =>
{
    if (!data.Classifications.Any(c => c.Id == id)) return Results.NotFound();
    var videos = type == "Elite" ? Newest(v => v.Classification == id && v.Featured)
        : type == "Hot" ? data.Videos.Where(v => v.Classification == id).OrderByDescending(v => v.Plays)
        : Newest(v => v.Classification == id);
    return Paged(videos, page, size, Show);
});

app.MapGet("/users/{id}/videos", (string id, int page, int size) =>
    FindUser(id) == null ? Results.NotFound() : Paged(Newest(v => v.User == id), page, size, Show));

app.MapGet("/videos/{id}", (string id) =>
    FindVideo(id) is Video video ? Results.Ok(Show(video)) : Results.NotFound());

// Related videos are the others of the video's classification, newest first.
app.MapGet("/videos/{id}/related", (string id, int page, int size) =>
    FindVideo(id) is Video video ? Paged(Newest(v => v.Classification == video.Classification && v.Id != id), page, size, Show) : Results.NotFound());

app.MapGet("/videos/{id}/comments", (string id, int page, int size) =>
    FindVideo(id) == null ? Results.NotFound() : Paged(data.Comments.Where(c => c.Video == id), page, size, c => new { User = FindUser(c.User), c.Content }));

app.Run();

record Data(Classification[] Classifications, User[] Users, Video[] Videos, Comment[] Comments);
record Classification(string Id, string Title);
record User(string Id, string Name);
record Video(string Id, string Classification, string Title, string User, string Play, int Plays, DateTime Date, bool Featured);
record Comment(string Video, string User, string Content);

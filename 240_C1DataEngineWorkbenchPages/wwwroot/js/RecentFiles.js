// The start page's recent workspaces (Index.cshtml's script calls these): a list of { name, path }, the latest first,
// kept in the browser's local storage. Written from the page's calls.
function GetRecentFiles() {
    try {
        return JSON.parse(localStorage.getItem("recentFiles")) || [];
    } catch (e) {
        return [];
    }
}

// A right click on a recent workspace's link: the path leaves the list if the user agrees, and the list is shown again.
function MaybeRemoveFile(path) {
    if (confirm("Remove " + path + " from the recent workspaces?")) {
        var files = GetRecentFiles().filter(function (f) { return f.path !== path; });
        localStorage.setItem("recentFiles", JSON.stringify(files));
        location.reload();
    }
}

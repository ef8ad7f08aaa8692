// Shows report_files/report.xml (an ELVOTOR_REPORT_LOG) as a nested list. The host rewrites the five
// declarations below (ScriptPreparer) from the dialog's check boxes.
var expand = false;
var hierarhy = true;
var infoFilter = true;
var warningFilter = true;
var errorFilter = true;

var icons = { "1": "info_16x16.png", "2": "warning_16x16.png", "3": "error_16x16.png" };

function shown(type) {
    if (type == "1") return infoFilter;
    if (type == "2") return warningFilter;
    if (type == "3") return errorFilter;
    return true;
}

function cellsRow(node, tag) {
    var tr = document.createElement("tr");
    for (var c = node.firstChild; c; c = c.nextSibling) {
        if (c.nodeName != "Cell") continue;
        var td = document.createElement(tag);
        td.appendChild(document.createTextNode(c.firstChild && c.firstChild.nodeType == 3 ? c.firstChild.nodeValue : ""));
        tr.appendChild(td);
    }
    return tr;
}

function table(node) {
    var t = document.createElement("table");
    for (var c = node.firstChild; c; c = c.nextSibling) {
        if (c.nodeName == "Header") t.appendChild(cellsRow(c, "th"));
        else if (c.nodeName == "Row") t.appendChild(cellsRow(c, "td"));
    }
    return t;
}

function messages(parent, list) {
    for (var c = parent.firstChild; c; c = c.nextSibling) {
        if (c.nodeName != "Message" && c.nodeName != "Summary") continue;
        var type = c.getAttribute("Type") || "";
        var li = document.createElement("li");
        li.className = c.nodeName == "Summary" ? "summary" : "type" + type;
        if (icons[type]) {
            var img = document.createElement("img");
            img.src = "report_files/" + icons[type];
            li.appendChild(img);
        }
        li.appendChild(document.createTextNode(c.getAttribute("Text") || ""));
        var sub = document.createElement("ul");
        for (var t = c.firstChild; t; t = t.nextSibling)
            if (t.nodeName == "Table") li.appendChild(table(t));
        messages(c, hierarhy ? sub : list);
        if (sub.firstChild) {
            li.appendChild(sub);
            sub.style.display = expand ? "block" : "none";
            li.className += " parent";
            li.onclick = function (e) {
                var u = this.lastChild;
                u.style.display = u.style.display == "none" ? "block" : "none";
                (e || window.event).cancelBubble = true;
            };
        }
        if (shown(type)) list.appendChild(li);
    }
}

function showReport() {
    var request = new XMLHttpRequest();
    request.open("GET", "report_files/report.xml", false);
    request.send(null);
    var doc = request.responseXML || new DOMParser().parseFromString(request.responseText, "text/xml");
    var list = document.createElement("ul");
    messages(doc.documentElement, list);
    document.getElementById("report").appendChild(list);
}

// Small helpers the bar script uses: events, element search and cookies.
function GetEventTarget(e) {
	return e.target || e.srcElement;
}
function CancelEvent(e) {
	if(e.preventDefault) e.preventDefault();
	e.returnValue = false;
	return false;
}
// Walks up from element to stop (exclusive) and returns the first element that test accepts.
function FindParent(element, stop, test) {
	for(; element != null && element != stop; element = element.parentNode)
		if(test(element)) return element;
	return null;
}
function GetCookie(name) {
	var parts = document.cookie.split('; ');
	for(var i = 0; i < parts.length; i++)
		if(parts[i].indexOf(name + '=') == 0)
			return decodeURIComponent(parts[i].substring(name.length + 1));
	return null;
}
function SetCookie(name, value) {
	document.cookie = name + '=' + encodeURIComponent(value) + '; max-age=31536000';
}

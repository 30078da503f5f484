// Client side of the NavBar control: collapses, expands and reorders groups, keeps their state in
// the <id>_state field ("Group0=open;Group1=close;" in visible order) and in a cookie, and posts
// back the actions named in bar.action. A *Proc that returns false stops its action.
var navBars = {};
var navBarDrag = null;
function AppendBar(id) {
	var noProc = function(sender, element) {};
	var bar = {
		id: id,
		leftExpandedImage: _nGetDefaultImagePath() + 'leftExpanded.gif',
		leftCollapsedImage: _nGetDefaultImagePath() + 'leftCollapsed.gif',
		rightExpandedImage: _nGetDefaultImagePath() + 'rightExpanded.gif',
		rightCollapsedImage: _nGetDefaultImagePath() + 'rightCollapsed.gif',
		collapsedForeColor: 'DimGray', collapsedBackColor: 'LightGray', collapsedBorderColor: 'DarkGray',
		foreColor: 'White', backColor: 'SteelBlue',
		action: '', autoCollapse: false,
		itemClickProc: noProc, groupVisibleIndexChangingProc: noProc, groupVisibleIndexChangedProc: noProc,
		groupExpandStateChangingProc: noProc, groupExpandStateChangedProc: noProc,
		enableReadState: true, enableWriteState: true
	};
	navBars[id] = bar;
	return bar;
}
// The startup script sets the options after AppendBar, so the state is applied once the page is read.
document.addEventListener('DOMContentLoaded', function() {
	for(var id in navBars) {
		var bar = navBars[id];
		var state = GetStateField(bar).value;
		var saved = GetCookie('NavBar_' + bar.id);
		if(bar.enableReadState && saved != null && GroupIDs(saved) == GroupIDs(state))
			state = saved;
		ApplyState(bar, state);
		WriteState(bar);
	}
});
function ParseState(state) {
	var pairs = [], re = /([^=;]+)=([^=;]+)/g, m;
	while((m = re.exec(state)) != null)
		pairs.push([m[1], m[2]]);
	return pairs;
}
function GroupIDs(state) {
	return ParseState(state).map(function(pair) { return pair[0]; }).sort().join(';');
}
function GetStateField(bar) {
	return document.getElementById(bar.id + '_state');
}
function GetGroupsCell(bar) {
	return document.getElementById(bar.id + '_table').rows[0].cells[0];
}
// The group tables in their visible order.
function GetGroups(bar) {
	var groups = [], nodes = GetGroupsCell(bar).childNodes;
	for(var i = 0; i < nodes.length; i++)
		if(nodes[i].className == 'clsPart') groups.push(nodes[i]);
	return groups;
}
function GetGroup(bar, groupId) {
	return GetGroups(bar).filter(function(g) { return g.id == groupId; })[0];
}
function GetRow(table, id) {
	for(var i = 0; i < table.rows.length; i++)
		if(table.rows[i].id == id) return table.rows[i];
	return null;
}
function IsOpen(table) {
	return GetRow(table, 'PartContent').style.display != 'none';
}
// Puts the groups in the given order before the node that follows them now.
function PlaceGroups(bar, groups) {
	var current = GetGroups(bar), next = current[current.length - 1].nextSibling;
	for(var i = 0; i < groups.length; i++)
		GetGroupsCell(bar).insertBefore(groups[i], next);
}
function ApplyState(bar, state) {
	var pairs = ParseState(state), groups = [];
	for(var i = 0; i < pairs.length; i++) {
		var table = GetGroup(bar, pairs[i][0]);
		groups.push(table);
		ShowGroup(bar, table, pairs[i][1].indexOf('close') < 0);
	}
	PlaceGroups(bar, groups);
}
function WriteState(bar) {
	var state = GetGroups(bar).map(function(g) { return g.id + '=' + (IsOpen(g) ? 'open' : 'close') + ';'; }).join('');
	GetStateField(bar).value = state;
	if(bar.enableWriteState)
		SetCookie('NavBar_' + bar.id, state);
}
// Shows or hides the content rows and switches the header's classes, colours and images.
function ShowGroup(bar, table, open) {
	for(var i = 0; i < table.rows.length; i++) {
		var row = table.rows[i];
		if(row.id == 'PartContent' || row.id == 'PartBottomBorder')
			row.style.display = open ? '' : 'none';
		for(var j = 0; j < row.cells.length; j++) {
			var cell = row.cells[j];
			if(cell.className == 'clsBorder')
				cell.bgColor = open ? bar.backColor : bar.collapsedBorderColor;
			else if(/clsHead(Text)?(Clp)?$/.test(cell.className)) {
				cell.className = cell.className.replace(/(Clp)?$/, open ? '' : 'Clp');
				cell.style.backgroundColor = open ? bar.backColor : bar.collapsedBackColor;
				if(/clsHeadText/.test(cell.className))
					cell.style.color = open ? bar.foreColor : bar.collapsedForeColor;
			}
		}
	}
	var left = table.querySelector('img[id=LeftImage]'), right = table.querySelector('img[id=RightImage]');
	if(left) left.src = open ? bar.leftExpandedImage : bar.leftCollapsedImage;
	if(right) right.src = open ? bar.rightExpandedImage : bar.rightCollapsedImage;
}
// Posts "group=...;action=...;" plus extra back to the control when bar.action names the action;
// the server then applies the change (its Before* handlers may cancel it).
function PostBackAction(bar, groupId, action, extra) {
	if(bar.action.split(', ').indexOf(action) < 0) return false;
	__doPostBack(bar.id.replace(/::/g, ':'), 'group=' + groupId + ';action=' + action + ';' + extra);
	return true;
}
function CollapseExpand(barId, groupId) {
	var bar = navBars[barId], table = GetGroup(bar, groupId), open = !IsOpen(table);
	if(!open && bar.autoCollapse) return;
	if(bar.groupExpandStateChangingProc(bar, table) === false) return;
	if(PostBackAction(bar, groupId, open ? 'Expand' : 'Collapse', '')) return;
	if(open && bar.autoCollapse)
		GetGroups(bar).forEach(function(g) { ShowGroup(bar, g, false); });
	ShowGroup(bar, table, open);
	WriteState(bar);
	bar.groupExpandStateChangedProc(bar, table);
}
function OnBarClick(e, barId, groupId) {
	var bar = navBars[barId], table = GetGroup(bar, groupId);
	var row = FindParent(GetEventTarget(e), table, function(el) { return el.className == 'clsItem'; });
	if(row == null || bar.itemClickProc(bar, row) === false) return;
	if(PostBackAction(bar, groupId, 'ItemClick', 'item=' + row.id + ';'))
		CancelEvent(e);
}
function OnBarDrag(e) {
	return CancelEvent(e);
}
function StartDrag(e, barId, groupId) {
	var bar = navBars[barId];
	navBarDrag = { bar: bar, table: GetGroup(bar, groupId) };
	document.getElementById('DragWindow').innerHTML = navBarDrag.table.querySelector('td[id=TextContent]').innerHTML;
	document.addEventListener('mousemove', OnDragMove);
	document.addEventListener('mouseup', EndDrag);
	return CancelEvent(e);
}
function OnDragMove(e) {
	var win = document.getElementById('DragWindow');
	win.style.left = (e.pageX + 8) + 'px';
	win.style.top = (e.pageY + 8) + 'px';
	win.style.display = 'block';
}
// The new visible index is the number of other groups whose middle lies above the mouse.
function EndDrag(e) {
	document.removeEventListener('mousemove', OnDragMove);
	document.removeEventListener('mouseup', EndDrag);
	document.getElementById('DragWindow').style.display = 'none';
	var bar = navBarDrag.bar, table = navBarDrag.table;
	navBarDrag = null;
	var groups = GetGroups(bar), others = groups.filter(function(g) { return g != table; }), index = 0;
	others.forEach(function(g) {
		var r = g.getBoundingClientRect();
		if(r.top + r.height / 2 < e.clientY) index++;
	});
	if(index == groups.indexOf(table) || bar.groupVisibleIndexChangingProc(bar, table) === false) return;
	if(PostBackAction(bar, table.id, 'Order', 'visIndex=' + index + ';')) return;
	others.splice(index, 0, table);
	PlaceGroups(bar, others);
	WriteState(bar);
	bar.groupVisibleIndexChangedProc(bar, table);
}

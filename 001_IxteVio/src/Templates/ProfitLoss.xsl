<?xml version="1.0" encoding="utf-8"?>
<!-- Profit/Loss over the Report XML of the sales in a date range. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Report">
    <html>
      <head><title>Profit/Loss</title></head>
      <body>
        <h1>Profit/Loss</h1>
        <p><xsl:value-of select="Seller/Name" /></p>
        <table border="1" cellpadding="4">
          <tr>
            <th>Date Sold</th>
            <th>Auction Number</th>
            <th>Item Number</th>
            <th>Item</th>
            <th>Customer</th>
            <th>Status</th>
            <th>Gross</th>
            <th>Expense</th>
            <th>Net</th>
            <th>Cost</th>
            <th>Profit</th>
          </tr>
          <xsl:for-each select="ReportSales/ReportSale">
            <tr>
              <td><xsl:value-of select="substring(Sale/DateSold, 1, 10)" /></td>
              <td><xsl:value-of select="Sale/AuctionNumber" /></td>
              <td><xsl:value-of select="InventoryItem/ItemNumber" /></td>
              <td><xsl:value-of select="InventoryItem/Name" /></td>
              <td><xsl:value-of select="Customer/FileAs" /></td>
              <td><xsl:value-of select="Sale/Status" /></td>
              <td align="right"><xsl:value-of select="format-number(Gross, '#,##0.00')" /></td>
              <td align="right"><xsl:value-of select="format-number(Expense, '#,##0.00')" /></td>
              <td align="right"><xsl:value-of select="format-number(Net, '#,##0.00')" /></td>
              <td align="right"><xsl:value-of select="format-number(Cost, '#,##0.00')" /></td>
              <td align="right"><xsl:value-of select="format-number(Profit, '#,##0.00')" /></td>
            </tr>
          </xsl:for-each>
          <xsl:if test="not(ReportSales/ReportSale)">
            <tr><td colspan="11">No sales in this period.</td></tr>
          </xsl:if>
          <tr>
            <th colspan="8" align="left">Total</th>
            <th align="right"><xsl:value-of select="format-number(TotalNet, '#,##0.00')" /></th>
            <th></th>
            <th align="right"><xsl:value-of select="format-number(TotalProfit, '#,##0.00')" /></th>
          </tr>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>

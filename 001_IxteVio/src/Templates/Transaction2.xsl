<?xml version="1.0" encoding="utf-8"?>
<!-- Transaction by Category over the Report XML of the transactions in a date range, ordered by
     type, with a "[Total]" transaction after each type. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/Report">
    <html>
      <head><title>Transaction by Category</title></head>
      <body>
        <h1>Transaction by Category</h1>
        <p><xsl:value-of select="Seller/Name" /></p>
        <table border="1" cellpadding="4">
          <tr>
            <th>Type</th>
            <th>Date</th>
            <th>Account</th>
            <th>Auction Number</th>
            <th>Description</th>
            <th>Amount</th>
          </tr>
          <xsl:for-each select="ReportSales/ReportSale/AccountTransactions/AccountTransaction">
            <xsl:choose>
              <xsl:when test="Description = '[Total]'">
                <tr>
                  <th align="left" colspan="5">Total <xsl:value-of select="Type" /></th>
                  <th align="right"><xsl:value-of select="format-number(Amount, '#,##0.00')" /></th>
                </tr>
              </xsl:when>
              <xsl:otherwise>
                <tr>
                  <td><xsl:value-of select="Type" /></td>
                  <td><xsl:value-of select="substring(TransactionDate, 1, 10)" /></td>
                  <td><xsl:value-of select="AccountName" /></td>
                  <td><xsl:value-of select="AuctionNumber" /></td>
                  <td><xsl:value-of select="Description" /></td>
                  <td align="right"><xsl:value-of select="format-number(Amount, '#,##0.00')" /></td>
                </tr>
              </xsl:otherwise>
            </xsl:choose>
          </xsl:for-each>
          <xsl:if test="not(ReportSales/ReportSale/AccountTransactions/AccountTransaction)">
            <tr><td colspan="6">No transactions in this period.</td></tr>
          </xsl:if>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
